/*
 * Unit tests of HTML formatting, along two paths. One is a single DataFormatter.Format call that
 * wraps labelled inputs in one page. The other is a begin, format, end sequence on a generic
 * formatter, which appends each input to one result and holds the provider while it is in use.
 */
using System;
using System.Collections.Generic;
using Pelravel.MobileServices.Abstractions;
using Xunit;

namespace ServicePro.Tests.Abstractions
{
    public class DataFormatterTests
    {
        [Fact]
        public void FormatsLabelledInputsIntoOneHtmlPage()
        {
            var provider = new HtmlDataFormatProvider<int>(i => i.ToString(), i => new DataInput<string>("Qty", i.ToString(), 0));
            // The first input is expected in the header classes, and the second as a data row
            // whose title joins "#" and "Note" with a space.
            var inputs = new List<IDataInput<string>>
            {
                new DataInput<string>("Order", "WO-1", 0, 1),
                new DataInput<string>("#", "Note", "fix it", 0),
            };

            var html = new DataFormatter().Format(inputs, provider);

            Assert.StartsWith("<html><head><style>" + HtmlDataFormatProvider<int>.DefaultStyleRules, html);
            Assert.Contains("<div class=\"HeaderTitle\">Order</div><div class=\"HeaderBody\">WO-1</div>", html);
            Assert.Contains("<div class=\"DataTitle\"># Note</div><div class=\"DataBody\">fix it</div>", html);
            Assert.EndsWith("</body></html>", html);
        }

        [Fact]
        public void BeginFormatSequenceAppendsIntoOneResultAndRefusesABusyProvider()
        {
            var provider = new HtmlDataFormatProvider<int>(i => i.ToString(), i => new DataInput<string>("Qty", i.ToString(), 0));
            using (var formatter = new DataFormatter<int, string, string>())
            {
                formatter.BeginFormat(provider);
                // The first formatter has already begun this provider, so a second formatter must
                // be refused with ArgumentException.
                Assert.Throws<ArgumentException>(() => new DataFormatter<int, string, string>().BeginFormat(provider));
                formatter.Format(new DataInput<string>("A", "1", 0));
                formatter.Format(new DataInput<string>("B", "2", 0));
                var html = formatter.EndFormat();

                Assert.True(html.IndexOf(">A<", StringComparison.Ordinal) < html.IndexOf(">B<", StringComparison.Ordinal));
                // EndFormat is expected to release the provider.
                Assert.False(provider.HasBegan);
            }
        }
    }
}
