/*
 * Checks ObservableRangeCollection's bulk edits. Each range call changes the list as a whole and
 * raises exactly one Reset notification. A null range throws before anything changes or any
 * notification is raised.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using ViewModels;
using Xunit;

namespace ServicePro.Tests.ViewModels
{
    public class ObservableRangeCollectionTests
    {
        [Fact]
        public void RangeChangesEditTheListInOrderAndRaiseOneResetEach()
        {
            var list = new ObservableRangeCollection<string>(new[] { "a", "b", "b" });
            var actions = new List<NotifyCollectionChangedAction>();
            list.CollectionChanged += (sender, e) => actions.Add(e.Action);

            list.AddRange(new[] { "c", "d" });
            Assert.Equal(new[] { "a", "b", "b", "c", "d" }, list);

            // From a,b,b,c,d, removing b, x and d leaves a,b,c. Only one of the two b's is
            // removed, and x, which is not in the list, is passed over without error.
            list.RemoveRange(new[] { "b", "x", "d" });
            Assert.Equal(new[] { "a", "b", "c" }, list);

            list.Reset(new[] { "z", "y" });
            Assert.Equal(new[] { "z", "y" }, list);

            // An empty range still raises its own Reset, which is why the total below is 4 rather
            // than 3.
            list.AddRange(new string[0]);
            Assert.Equal(new[] { "z", "y" }, list);

            Assert.Equal(4, actions.Count);
            Assert.All(actions, action => Assert.Equal(NotifyCollectionChangedAction.Reset, action));
        }

        [Fact]
        public void ANullRangeIsRefusedBeforeTheListChanges()
        {
            var list = new ObservableRangeCollection<string>(new[] { "a" });
            var raised = 0;
            list.CollectionChanged += (sender, e) => raised++;

            Assert.Throws<ArgumentNullException>(() => list.AddRange(null));
            Assert.Throws<ArgumentNullException>(() => list.RemoveRange(null));
            Assert.Throws<ArgumentNullException>(() => list.Reset(null));

            Assert.Equal(new[] { "a" }, list);
            Assert.Equal(0, raised);
        }
    }
}
