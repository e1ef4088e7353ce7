using System;
using Android.Runtime;

namespace Com.Telerik.Testing.Api
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.testing.api']/interface[@name='NavHashGenerator']"
	[Register ("com/telerik/testing/api/NavHashGenerator", "", "Com.Telerik.Testing.Api.INavHashGeneratorInvoker")]
	public interface INavHashGenerator : IJavaObject
	{

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api']/interface[@name='NavHashGenerator']/method[@name='generate' and count(parameter)=1 and parameter[1][@type='android.app.Activity']]"
		[Register ("generate", "(Landroid/app/Activity;)Ljava/lang/String;", "GetGenerate_Landroid_app_Activity_Handler:Com.Telerik.Testing.Api.INavHashGeneratorInvoker, TestStudio.Android")]
		string Generate (global::Android.App.Activity p0);

	}
}
