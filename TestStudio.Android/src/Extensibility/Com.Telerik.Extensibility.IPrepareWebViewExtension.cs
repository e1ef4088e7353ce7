/*
 * Maps the Java interface com.telerik.extensibility.PrepareWebViewExtension onto C#. Each member's
 * Register attribute ties it to a Java method name and JNI signature. The interface-level
 * attribute names IPrepareWebViewExtensionInvoker as the type that wraps Java objects implementing
 * it. Init takes an Android Instrumentation and an IDependencyProvider, WebViewType reports a Java
 * class, and PrepareWebView takes an Android View.
 */
using System;
using Android.App;
using Android.Runtime;
using Android.Views;
using Com.Telerik.Testing;

namespace Com.Telerik.Extensibility {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.extensibility']/interface[@name='PrepareWebViewExtension']"
	[Register ("com/telerik/extensibility/PrepareWebViewExtension", "", "Com.Telerik.Extensibility.IPrepareWebViewExtensionInvoker")]
	public interface IPrepareWebViewExtension : IJavaObject, IDisposable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.extensibility']/interface[@name='PrepareWebViewExtension']/method[@name='getWebViewType' and count(parameter)=0]"
		Java.Lang.Class WebViewType {
			// The attribute sits on the getter because Java exposes the value as the method
			// getWebViewType returning java.lang.Class. The connector names the handler used when
			// Java calls it on a managed implementation.
			[Register ("getWebViewType", "()Ljava/lang/Class;", "GetGetWebViewTypeHandler:Com.Telerik.Extensibility.IPrepareWebViewExtensionInvoker, TestStudio.Android")]
			get;
		}
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.extensibility']/interface[@name='PrepareWebViewExtension']/method[@name='init' and count(parameter)=2 and parameter[1][@type='android.app.Instrumentation'] and parameter[2][@type='com.telerik.testing.DependencyProvider']]"
		[Register ("init", "(Landroid/app/Instrumentation;Lcom/telerik/testing/DependencyProvider;)V", "GetInit_Landroid_app_Instrumentation_Lcom_telerik_testing_DependencyProvider_Handler:Com.Telerik.Extensibility.IPrepareWebViewExtensionInvoker, TestStudio.Android")]
		void Init (global::Android.App.Instrumentation p0, global::Com.Telerik.Testing.IDependencyProvider p1);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.extensibility']/interface[@name='PrepareWebViewExtension']/method[@name='prepareWebView' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
		[Register ("prepareWebView", "(Landroid/view/View;)V", "GetPrepareWebView_Landroid_view_View_Handler:Com.Telerik.Extensibility.IPrepareWebViewExtensionInvoker, TestStudio.Android")]
		void PrepareWebView (global::Android.Views.View p0);
	}
}
