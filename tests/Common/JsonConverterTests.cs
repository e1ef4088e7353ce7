/*
 * Checks how server-shaped JSON becomes the generated models. A region list is read by
 * JSONSerializer and written back with GetBodyString. Keyed code lists are read into the class
 * each key names. A set of model types is read directly with Newtonsoft.Json to see that update
 * and deletion stamps and an explicit null survive. Each test builds its own serializer and input,
 * so the tests share nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Xunit;

namespace ServicePro.Tests.CommonData
{
    public class JsonConverterTests
    {
        /// <summary>
        /// Each field here feeds one assertion: a nested parent, a child list, a UDF-prefixed
        /// value, an unknown object field and an explicit null Notes.
        /// </summary>
        const string ServerRegions = @"[{""Id"":3,""RegionName"":""North"",""RegionNumber"":""N1"",""ParentRegionId"":1,
            ""ParentRegion"":{""Id"":1,""RegionName"":""All"",""RegionNumber"":""A""},""ChildRegion"":[{""Id"":4,""RegionName"":""North-East""}],
            ""LastIntegratedDateTime"":""2024-05-01T10:00:00"",""IsDeleted"":false,""UDFColor"":""red"",""Unknown"":{""a"":[1,2]},""Notes"":null}]";

        [Fact]
        public void ReadsWhatTheServerSendsAndReadsItsOwnOutputBackTheSame()
        {
            var serializer = new JSONSerializer();
            var region = Assert.Single(serializer.GetObject<List<Region>>(ServerRegions));

            Assert.Equal((3, "North", "N1", (int?)1), (region.Id, region.RegionName, region.RegionNumber, region.ParentRegionId));
            Assert.Equal("All", region.ParentRegion.RegionName);
            Assert.Equal("North-East", Assert.Single(region.ChildRegion).RegionName);
            Assert.Equal(new DateTime(2024, 5, 1, 10, 0, 0), region.LastIntegratedDateTime);
            Assert.Null(region.Notes);
            // The test expects the UDF-prefixed key to be kept among the user-defined values, and
            // the unknown object field not to be kept there.
            Assert.Equal("red", region.UserDefinedValuesFromServer["UDFColor"]);
            Assert.False(region.UserDefinedValuesFromServer.ContainsKey("Unknown"));

            // Round trip: the region is written out and read back, and the ids, the nested parent
            // and the user-defined value must match the first read.
            var again = serializer.GetObject<Region>(serializer.GetBodyString(region));
            Assert.Equal((region.Id, region.RegionName, region.ParentRegionId, region.LastIntegratedDateTime), (again.Id, again.RegionName, again.ParentRegionId, again.LastIntegratedDateTime));
            Assert.Equal("All", again.ParentRegion.RegionName);
            Assert.Equal("red", again.UserDefinedValuesFromServer["UDFColor"]);
        }

        [Fact]
        public void ReadsEachVistaCodeListAsTheClassItsKeyNames()
        {
            // The second entry's key names no class, and the test expects its list to come back
            // null rather than the read failing.
            var lists = new JSONSerializer().GetObject<List<TypedVistaCodeResponse>>(
                @"[{""Key"":""CallType"",""Value"":[{""Id"":2,""CodeNumber"":""EM"",""Value"":""Emergency""}]},{""Key"":""NoSuchCode"",""Value"":[{""Id"":9}]}]");

            // IsType checks the exact runtime type, so this proves that the key chose the element
            // class.
            var callType = Assert.IsType<CallType>(Assert.Single(lists[0].Value));
            Assert.Equal((2, "EM", "Emergency"), (callType.Id, callType.CodeNumber, callType.Value));
            Assert.Null(lists[1].Value);
        }

        [Theory]
        [InlineData(typeof(AppointmentTravelLog), null)]
        [InlineData(typeof(FieldVisibilitySettings), null)]
        [InlineData(typeof(GeolocationSource), null)]
        [InlineData(typeof(LocalizedLanguage), null)]
        [InlineData(typeof(ShipToTaxCode), null)]
        [InlineData(typeof(Vendor), null)]
        [InlineData(typeof(InspectionQuestionChoiceResult), nameof(InspectionQuestionChoiceResult.Selected))]
        [InlineData(typeof(AppointmentSurveyResult), nameof(AppointmentSurveyResult.Rating))]
        [InlineData(typeof(JCCostType), nameof(JCCostType.VistaPhaseGroup))]
        public void KeepsTheServersUpdateAndDeletionStampsAndANullThatMeansNoValue(Type model, string nullField)
        {
            // The JSON gets an explicit null only when a field is named: for Rating it ends with
            // ,"Rating":null}. The cast requires every listed type to derive from ModelEntity.
            var entity = (ModelEntity)Newtonsoft.Json.JsonConvert.DeserializeObject(@"{""Id"":7,""LastUpdatedDateTime"":""2024-05-02T10:00:00"",""LastUpdatedUserId"":9,
                ""DeletedDateTime"":""2024-05-03T11:00:00""" + (nullField == null ? "" : $@",""{nullField}"":null") + "}", model);

            Assert.Equal((7, new DateTime(2024, 5, 2, 10, 0, 0), 9, (DateTime?)new DateTime(2024, 5, 3, 11, 0, 0)),
                (entity.Id, entity.LastUpdatedDateTime, entity.LastUpdatedUserId, entity.DeletedDateTime));
            if (nullField != null)
            {
                // Reflection reads the named property, and the test expects the null in the JSON
                // to leave it null.
                Assert.Null(model.GetProperty(nullField).GetValue(entity));
            }
        }
    }
}
