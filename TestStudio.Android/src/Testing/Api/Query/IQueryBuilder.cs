using Android.Runtime;

namespace Com.Telerik.Testing.Api.Query
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.testing.api.query']/interface[@name='QueryBuilder']"
	[Register ("com/telerik/testing/api/query/QueryBuilder", "", "Com.Telerik.Testing.Api.Query.IQueryBuilderInvoker")]
	public interface IQueryBuilder : IJavaObject
	{

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api.query']/interface[@name='QueryBuilder']/method[@name='buildQueryForView' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
		[Register ("buildQueryForView", "(Landroid/view/View;)Lcom/telerik/testing/api/query/Query;", "GetBuildQueryForView_Landroid_view_View_Handler:Com.Telerik.Testing.Api.Query.IQueryBuilderInvoker, TestStudio.Android")]
		global::Com.Telerik.Testing.Api.Query.Query BuildQueryForView (global::Android.Views.View p0);

	}
}
