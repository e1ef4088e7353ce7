using Android.Runtime;

namespace Com.Telerik.Testing.Annotations
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.testing.annotations']/interface[@name='AnnotationService']"
	[Register ("com/telerik/testing/annotations/AnnotationService", "", "Com.Telerik.Testing.Annotations.IAnnotationServiceInvoker")]
	public interface IAnnotationService : IJavaObject
	{

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.annotations']/interface[@name='AnnotationService']/method[@name='clear' and count(parameter)=0]"
		[Register ("clear", "()V", "GetClearHandler:Com.Telerik.Testing.Annotations.IAnnotationServiceInvoker, TestStudio.Android")]
		void Clear ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.annotations']/interface[@name='AnnotationService']/method[@name='display' and count(parameter)=0]"
		[Register ("display", "()V", "GetDisplayHandler:Com.Telerik.Testing.Annotations.IAnnotationServiceInvoker, TestStudio.Android")]
		void Display ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.annotations']/interface[@name='AnnotationService']/method[@name='highlightMotionEvent' and count(parameter)=1 and parameter[1][@type='android.view.MotionEvent']]"
		[Register ("highlightMotionEvent", "(Landroid/view/MotionEvent;)V", "GetHighlightMotionEvent_Landroid_view_MotionEvent_Handler:Com.Telerik.Testing.Annotations.IAnnotationServiceInvoker, TestStudio.Android")]
		void HighlightMotionEvent (global::Android.Views.MotionEvent p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.annotations']/interface[@name='AnnotationService']/method[@name='highlightRect' and count(parameter)=1 and parameter[1][@type='android.graphics.RectF']]"
		[Register ("highlightRect", "(Landroid/graphics/RectF;)V", "GetHighlightRect_Landroid_graphics_RectF_Handler:Com.Telerik.Testing.Annotations.IAnnotationServiceInvoker, TestStudio.Android")]
		void HighlightRect (global::Android.Graphics.RectF p0);

	}
}
