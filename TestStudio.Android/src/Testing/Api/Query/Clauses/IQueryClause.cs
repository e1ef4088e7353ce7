using Android.Runtime;

namespace Com.Telerik.Testing.Api.Query.Clauses
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.testing.api.query.clauses']/interface[@name='QueryClause']"
	[Register ("com/telerik/testing/api/query/clauses/QueryClause", "", "Com.Telerik.Testing.Api.Query.Clauses.IQueryClauseInvoker")]
	public interface IQueryClause : global::Com.Telerik.Testing.Serialization.IJSONCoding
	{

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api.query.clauses']/interface[@name='QueryClause']/method[@name='matchesView' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.api.query.ViewCrawler']]"
		[Register ("matchesView", "(Lcom/telerik/testing/api/query/ViewCrawler;)Z", "GetMatchesView_Lcom_telerik_testing_api_query_ViewCrawler_Handler:Com.Telerik.Testing.Api.Query.Clauses.IQueryClauseInvoker, TestStudio.Android")]
		bool MatchesView (global::Com.Telerik.Testing.Api.Query.IViewCrawler p0);

	}
}
