using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Telerik.Testingrecorder
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.testingrecorder']/interface[@name='TranslationManager']"
	[Register ("com/telerik/testingrecorder/TranslationManager", "", "Com.Telerik.Testingrecorder.ITranslationManagerInvoker")]
	public interface ITranslationManager : IJavaObject, IDisposable
	{

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingrecorder']/interface[@name='TranslationManager']/method[@name='cleanTranslatorResources' and count(parameter)=0]"
		[Register ("cleanTranslatorResources", "()V", "GetCleanTranslatorResourcesHandler:Com.Telerik.Testingrecorder.ITranslationManagerInvoker, TestStudio.Android")]
		void CleanTranslatorResources ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingrecorder']/interface[@name='TranslationManager']/method[@name='setCallback' and count(parameter)=1 and parameter[1][@type='com.telerik.testingrecorder.translators.ITranslatorCallback']]"
		[Register ("setCallback", "(Lcom/telerik/testingrecorder/translators/ITranslatorCallback;)V", "GetSetCallback_Lcom_telerik_testingrecorder_translators_ITranslatorCallback_Handler:Com.Telerik.Testingrecorder.ITranslationManagerInvoker, TestStudio.Android")]
		void SetCallback (Com.Telerik.Testingrecorder.Translators.ITranslatorCallback p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingrecorder']/interface[@name='TranslationManager']/method[@name='translateFinishGestureEvent' and count(parameter)=1 and parameter[1][@type='com.telerik.testingrecorder.gestures.GestureEvent']]"
		[Register ("translateFinishGestureEvent", "(Lcom/telerik/testingrecorder/gestures/GestureEvent;)V", "GetTranslateFinishGestureEvent_Lcom_telerik_testingrecorder_gestures_GestureEvent_Handler:Com.Telerik.Testingrecorder.ITranslationManagerInvoker, TestStudio.Android")]
		void TranslateFinishGestureEvent (Com.Telerik.Testingrecorder.Gestures.GestureEvent p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingrecorder']/interface[@name='TranslationManager']/method[@name='translateKeyDownEvent' and count(parameter)=1 and parameter[1][@type='com.telerik.testingrecorder.gestures.KeyPressEvent']]"
		[Register ("translateKeyDownEvent", "(Lcom/telerik/testingrecorder/gestures/KeyPressEvent;)V", "GetTranslateKeyDownEvent_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_Handler:Com.Telerik.Testingrecorder.ITranslationManagerInvoker, TestStudio.Android")]
		void TranslateKeyDownEvent (Com.Telerik.Testingrecorder.Gestures.KeyPressEvent p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingrecorder']/interface[@name='TranslationManager']/method[@name='translateKeyUpEvent' and count(parameter)=1 and parameter[1][@type='com.telerik.testingrecorder.gestures.KeyPressEvent']]"
		[Register ("translateKeyUpEvent", "(Lcom/telerik/testingrecorder/gestures/KeyPressEvent;)V", "GetTranslateKeyUpEvent_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_Handler:Com.Telerik.Testingrecorder.ITranslationManagerInvoker, TestStudio.Android")]
		void TranslateKeyUpEvent (Com.Telerik.Testingrecorder.Gestures.KeyPressEvent p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingrecorder']/interface[@name='TranslationManager']/method[@name='translateStartGestureEvent' and count(parameter)=1 and parameter[1][@type='com.telerik.testingrecorder.gestures.GestureEvent']]"
		[Register ("translateStartGestureEvent", "(Lcom/telerik/testingrecorder/gestures/GestureEvent;)V", "GetTranslateStartGestureEvent_Lcom_telerik_testingrecorder_gestures_GestureEvent_Handler:Com.Telerik.Testingrecorder.ITranslationManagerInvoker, TestStudio.Android")]
		void TranslateStartGestureEvent (Com.Telerik.Testingrecorder.Gestures.GestureEvent p0);
	}
}
