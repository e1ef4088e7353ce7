/*
 * Lets .NET code read an activity's title through a Java activity abstraction, forwarding each
 * call via the invoker class named in the Register attribute.
 */
using Android.Runtime;

namespace Com.Telerik.Testing.Api
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.testing.api']/interface[@name='Activity']"
	[Register ("com/telerik/testing/api/Activity", "", "Com.Telerik.Testing.Api.IActivityInvoker")]
	public interface IActivity : IJavaObject
	{
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api']/interface[@name='Activity']/method[@name='getTitle' and count(parameter)=0]"
		global::Java.Lang.ICharSequence TitleFormatted {
			// Reads the title through the Java getter getTitle, which returns a Java CharSequence
			// rather than a .NET string.
			[Register ("getTitle", "()Ljava/lang/CharSequence;", "GetGetTitleHandler:Com.Telerik.Testing.Api.IActivityInvoker, TestStudio.Android")] get;
		}
	}
}
