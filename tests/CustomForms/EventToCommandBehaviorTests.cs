/*
 * Checks that EventToCommandBehavior, attached to an entry, runs its bound command with the named
 * event's arguments, and stops doing so once removed.
 */
using System.Collections.Generic;
using Pelravel.CustomForms;
using Xamarin.Forms;
using Xunit;

namespace ServicePro.Tests.CustomForms
{
    public class EventToCommandBehaviorTests
    {
        [Fact]
        public void RunsTheBoundCommandWithTheNamedEventsArguments()
        {
            var received = new List<object>();
            var entry = new PelravelNumberEntry { BindingContext = new { ValueCommand = new Command(received.Add) } };
            var behavior = new EventToCommandBehavior { EventName = "TextChanged" };
            // The binding resolves against the entry's BindingContext, the anonymous object
            // holding ValueCommand.
            behavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("ValueCommand"));
            entry.Behaviors.Add(behavior);

            entry.Text = "12";
            entry.Behaviors.Remove(behavior);
            entry.Text = "13";

            // Text 13 is set after removal and must not reach the command, so the only argument
            // received is the one from the change to 12.
            var args = Assert.IsType<TextChangedEventArgs>(Assert.Single(received));
            Assert.Equal("12", args.NewTextValue);
        }
    }
}
