/*
 * Checks how RENTADEXRequest turns its path and its arguments into the request string that
 * ToString returns.
 */
using Common.WebService;
using Xunit;

namespace ServicePro.Tests.CommonData
{
    public class RENTADEXRequestTests
    {
        [Fact]
        public void BuildsTheODataQueryStringFromItsArguments()
        {
            var request = new RENTADEXRequest("Order");
            // The test expects the filters joined with and, with the Explicit filter's text put in
            // as it stands.
            request.Arguments.Add(new FilterArgument(new[] { new Filter("SiteId", "eq", "4"), new Filter { Explicit = "Appointment/AssignedTechId eq 7" } }));
            request.Arguments.Add(new SelectArgument("Id", "OrderNumber"));
            request.Arguments.Add(new ExpandArguments { Arguments = { "OrderSegment" } });
            request.Arguments.Add(new InlineCountArgument());
            // Top is set twice, and the expected string holds only the last value, 50. It also
            // puts top before skip, whatever order they were set in.
            request.Top = 100;
            request.Skip = 200;
            request.Top = 50;

            Assert.Equal("service/api/Order?$filter=SiteId eq 4 and Appointment/AssignedTechId eq 7&$select=Id,OrderNumber" +
                "&$expand=OrderSegment&$inlinecount=allpages&$top=50&$skip=200", request.ToString());
        }

        [Fact]
        public void AppendsToAQueryThatHasItsOwnParameters()
        {
            // With IsService false, the service/api/ prefix is left off. The path already has a ?,
            // so the paging parameter follows an &.
            var request = new RENTADEXRequest("InspectionResult/GetServiceTechResults?serviceTechId=3") { IsService = false };
            request.Top = 10;

            Assert.Equal("InspectionResult/GetServiceTechResults?serviceTechId=3&$top=10", request.ToString());
            // A request with no arguments is just the prefix and the entity name.
            Assert.Equal("service/api/Order", new RENTADEXRequest("Order").ToString());
        }
    }
}
