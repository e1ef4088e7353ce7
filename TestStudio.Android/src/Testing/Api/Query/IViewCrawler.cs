/*
 * Walks an Android view hierarchy. IQueryClause.MatchesView receives one of these crawlers and
 * returns a bool for it. A crawler exposes a Root and a CurrentView. Next returns the next View,
 * while Up returns another IViewCrawler rather than a View, so moving upward produces a crawler
 * that callers keep using.
 */
using Android.Runtime;

namespace Com.Telerik.Testing.Api.Query
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.testing.api.query']/interface[@name='ViewCrawler']"
	[Register ("com/telerik/testing/api/query/ViewCrawler", "", "Com.Telerik.Testing.Api.Query.IViewCrawlerInvoker")]
	public interface IViewCrawler : IJavaObject
	{

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api.query']/interface[@name='ViewCrawler']/method[@name='getCurrentView' and count(parameter)=0]"
		global::Android.Views.View CurrentView {
			// Binds the parameterless Java getter getCurrentView as a property, so reading it
			// takes no arguments and is separate from the Next method.
			[Register ("getCurrentView", "()Landroid/view/View;", "GetGetCurrentViewHandler:Com.Telerik.Testing.Api.Query.IViewCrawlerInvoker, TestStudio.Android")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api.query']/interface[@name='ViewCrawler']/method[@name='getRoot' and count(parameter)=0]"
		global::Android.Views.View Root {
			// Binds the parameterless Java getter getRoot; like CurrentView, it returns a plain
			// Android View.
			[Register ("getRoot", "()Landroid/view/View;", "GetGetRootHandler:Com.Telerik.Testing.Api.Query.IViewCrawlerInvoker, TestStudio.Android")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api.query']/interface[@name='ViewCrawler']/method[@name='next' and count(parameter)=0]"
		[Register ("next", "()Landroid/view/View;", "GetNextHandler:Com.Telerik.Testing.Api.Query.IViewCrawlerInvoker, TestStudio.Android")]
		global::Android.Views.View Next ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api.query']/interface[@name='ViewCrawler']/method[@name='up' and count(parameter)=0]"
		[Register ("up", "()Lcom/telerik/testing/api/query/ViewCrawler;", "GetUpHandler:Com.Telerik.Testing.Api.Query.IViewCrawlerInvoker, TestStudio.Android")]
		global::Com.Telerik.Testing.Api.Query.IViewCrawler Up ();

	}
}
