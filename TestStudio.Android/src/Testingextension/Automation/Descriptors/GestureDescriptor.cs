/*
 * Wraps a Java gesture descriptor class for C# through JNI, exposing a recording display width and
 * height, a list of touches, and an operation run against a query with a callback. Each C# member
 * looks up a Java method ID on first use, caches it, packs its arguments into a JValue array and
 * calls into Java. When the runtime type is a C# subclass, it calls this class's Java
 * implementation non-virtually through ThresholdClass. The n_ methods carry calls the other way:
 * Java reaches them through delegates built by the Get...Handler methods, and each finds the C#
 * object for the Java handle and forwards to the virtual member. Method IDs and delegates are
 * static, so all instances share them.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Com.Telerik.Testingextension.Automation;
using Java.Lang;
using Com.Telerik.Testing;
using Com.Telerik.Testingrecorder.Gestures;

namespace Com.Telerik.Testingextension.Automation.Descriptors
{
	//
	// Summary:
	//     Represents a gesture recording descriptor.
	[global::Android.Runtime.Register("com/telerik/testingextension/automation/descriptors/GestureDescriptor", DoNotGenerateAcw = true)]
	public class GestureDescriptor : global::Com.Telerik.Testingextension.Automation.QueryDescriptor
	{
		/// <summary>
		/// Cached JNI class reference that class_ref fills in on first access; `new` hides the base
		/// class's field so this class resolves its own Java class.
		/// </summary>
		internal static new IntPtr java_class_handle;

		/// <summary>
		/// Method ID of the Java constructor taking a DependencyProvider; it stays zero until this
		/// exact type is first constructed directly.
		/// </summary>
		static IntPtr id_ctor_Lcom_telerik_testing_DependencyProvider_;

		/// <summary>
		/// For each accessor, the cb_ field caches the delegate Java uses to call into C#, and the
		/// id_ field caches the method ID C# uses to call into Java; each starts null or zero and
		/// is filled on first use.
		/// </summary>
		static Delegate cb_getRecordingDisplayHeight;
		static Delegate cb_setRecordingDisplayHeight_I;
		static IntPtr id_getRecordingDisplayHeight;
		static IntPtr id_setRecordingDisplayHeight_I;

		static Delegate cb_getRecordingDisplayWidth;
		static Delegate cb_setRecordingDisplayWidth_I;
		static IntPtr id_getRecordingDisplayWidth;
		static IntPtr id_setRecordingDisplayWidth_I;

		static Delegate cb_getTouches;
		static Delegate cb_setTouches_Ljava_util_ArrayList_;
		static IntPtr id_getTouches;
		static IntPtr id_setTouches_Ljava_util_ArrayList_;

		/// <summary>
		/// The same delegate and method ID pair, for performOperation.
		/// </summary>
		static Delegate cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
		static IntPtr id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;

		internal static new IntPtr class_ref
		{
			get
			{
				// FindClass returns the cached handle when the ref field is already set; otherwise
				// it looks the class up and stores the handle there.
				return JNIEnv.FindClass("com/telerik/testingextension/automation/descriptors/GestureDescriptor", ref GestureDescriptor.java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType mark the level where this wrapper's Java implementation
		/// lives; the members compare GetType() with ThresholdType to choose between a virtual and
		/// a non-virtual Java call.
		/// </summary>
		protected override IntPtr ThresholdClass
		{
			get
			{
				return global::Com.Telerik.Testingextension.Automation.Descriptors.GestureDescriptor.class_ref;
			}
		}

		protected override global::System.Type ThresholdType
		{
			get
			{
				return typeof(global::Com.Telerik.Testingextension.Automation.Descriptors.GestureDescriptor);
			}
		}

		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists; transfer says whether
		/// this wrapper takes over the reference.
		/// </summary>
		protected GestureDescriptor(IntPtr javaReference, JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
		}

		//
		// Summary:
		//     Initializes a new instance of Com.Telerik.Testingextension.Automation.Descriptors.GestureDescriptor.
		[Register(".ctor", "(Lcom/telerik/testing/DependencyProvider;)V", "")]
		public unsafe GestureDescriptor(global::Com.Telerik.Testing.IDependencyProvider p0)
			: base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means a Java object is already attached, so no second Java instance
			// is created.
			if (!(Handle != IntPtr.Zero))
			{
				// One-slot argument array on the stack, holding the provider for the Java
				// constructor.
				JValue* value = stackalloc JValue[1];
				value[0] = new JValue(p0);
				// For a C# subclass, the instance is created from the subclass's own type by
				// signature, so its Java peer matches the subclass; StartCreateInstance allocates
				// the object and FinishCreateInstance runs the constructor.
				if (GetType() != typeof(global::Com.Telerik.Testingextension.Automation.Descriptors.GestureDescriptor))
				{
					SetHandle(JNIEnv.StartCreateInstance(GetType(), "(Lcom/telerik/testing/DependencyProvider;)V", value), JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance(Handle, "(Lcom/telerik/testing/DependencyProvider;)V", value);
				}
				else
				{
					// For the exact type, <init> is resolved on this class once and the cached ID
					// is reused afterwards.
					if (id_ctor_Lcom_telerik_testing_DependencyProvider_ == IntPtr.Zero)
					{
						id_ctor_Lcom_telerik_testing_DependencyProvider_ = JNIEnv.GetMethodID(class_ref, "<init>", "(Lcom/telerik/testing/DependencyProvider;)V");
					}
					SetHandle(JNIEnv.StartCreateInstance(class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, value), JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance(Handle, class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, value);
				}
				// Keeps p0 reachable until Java has used the reference packed into value.
				global::System.GC.KeepAlive(p0);
			}
		}

		//
		// Summary:
		//     Gets or sets the recording display height.
		//
		// Returns:
		//     The recording display height.
		public virtual unsafe int RecordingDisplayHeight
		{
			[Register("getRecordingDisplayHeight", "()I", "GetGetRecordingDisplayHeightHandler")]
			get
			{
				if (id_getRecordingDisplayHeight == IntPtr.Zero)
				{
					id_getRecordingDisplayHeight = JNIEnv.GetMethodID(class_ref, "getRecordingDisplayHeight", "()I");
				}
				// The exact type uses an ordinary virtual call. A subclass calls non-virtually so
				// it reaches this class's Java code, rather than dispatching to a Java override
				// that may call back into the C# override and loop.
				if (GetType() == ThresholdType)
				{
					return JNIEnv.CallIntMethod(Handle, id_getRecordingDisplayHeight);
				}
				// On the subclass path, the method ID is looked up on every call and is not
				// cached.
				return JNIEnv.CallNonvirtualIntMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "getRecordingDisplayHeight", "()I"));
			}
			[Register("setRecordingDisplayHeight", "(I)V", "GetSetRecordingDisplayHeight_IHandler")]
			set
			{
				if (id_setRecordingDisplayHeight_I == IntPtr.Zero)
				{
					id_setRecordingDisplayHeight_I = JNIEnv.GetMethodID(class_ref, "setRecordingDisplayHeight", "(I)V");
				}
				// The int argument travels to Java as a single JValue.
				JValue* obj = stackalloc JValue[1];
				obj[0] = new JValue(value);
				if (GetType() != ThresholdType)
				{
					JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "setRecordingDisplayHeight", "(I)V"), obj);
				}
				else
				{
					JNIEnv.CallVoidMethod(Handle, id_setRecordingDisplayHeight_I, obj);
				}
			}
		}

		//
		// Summary:
		//     Gets or sets the recording display width.
		//
		// Returns:
		//     The recording display width.
		public virtual unsafe int RecordingDisplayWidth
		{
			// Works the same way as RecordingDisplayHeight, with its own cached method IDs and
			// delegates.
			[Register("getRecordingDisplayWidth", "()I", "GetGetRecordingDisplayWidthHandler")]
			get
			{
				if (id_getRecordingDisplayWidth == IntPtr.Zero)
				{
					id_getRecordingDisplayWidth = JNIEnv.GetMethodID(class_ref, "getRecordingDisplayWidth", "()I");
				}
				if (GetType() == ThresholdType)
				{
					return JNIEnv.CallIntMethod(Handle, id_getRecordingDisplayWidth);
				}
				return JNIEnv.CallNonvirtualIntMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "getRecordingDisplayWidth", "()I"));
			}
			[Register("setRecordingDisplayWidth", "(I)V", "GetSetRecordingDisplayWidth_IHandler")]
			set
			{
				if (id_setRecordingDisplayWidth_I == IntPtr.Zero)
				{
					id_setRecordingDisplayWidth_I = JNIEnv.GetMethodID(class_ref, "setRecordingDisplayWidth", "(I)V");
				}
				JValue* obj = stackalloc JValue[1];
				obj[0] = new JValue(value);
				if (GetType() != ThresholdType)
				{
					JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "setRecordingDisplayWidth", "(I)V"), obj);
				}
				else
				{
					JNIEnv.CallVoidMethod(Handle, id_setRecordingDisplayWidth_I, obj);
				}
			}
		}

		//
		// Summary:
		//     Gets or sets the list of touches.
		//
		// Returns:
		//     The touches.
		public virtual unsafe global::System.Collections.Generic.IList<global::Com.Telerik.Testingrecorder.Gestures.GestureTouch> Touches
		{
			// On the Java side the value is a java.util.ArrayList, so C# callers receive it
			// wrapped as an IList of GestureTouch.
			[Register("getTouches", "()Ljava/util/ArrayList;", "GetGetTouchesHandler")]
			get
			{
				if (id_getTouches == IntPtr.Zero)
				{
					id_getTouches = JNIEnv.GetMethodID(class_ref, "getTouches", "()Ljava/util/ArrayList;");
				}
				if (GetType() == ThresholdType)
				{
					// FromJniHandle wraps the returned local reference and takes ownership of it
					// (TransferLocalRef), so the getter does not delete it.
					return JavaList<global::Com.Telerik.Testingrecorder.Gestures.GestureTouch>.FromJniHandle(JNIEnv.CallObjectMethod(Handle, id_getTouches), JniHandleOwnership.TransferLocalRef);
				}
				return JavaList<global::Com.Telerik.Testingrecorder.Gestures.GestureTouch>.FromJniHandle(JNIEnv.CallNonvirtualObjectMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "getTouches", "()Ljava/util/ArrayList;")), JniHandleOwnership.TransferLocalRef);
			}
			[Register("setTouches", "(Ljava/util/ArrayList;)V", "GetSetTouches_Ljava_util_ArrayList_Handler")]
			set
			{
				if (id_setTouches_Ljava_util_ArrayList_ == IntPtr.Zero)
				{
					id_setTouches_Ljava_util_ArrayList_ = JNIEnv.GetMethodID(class_ref, "setTouches", "(Ljava/util/ArrayList;)V");
				}
				// Builds a Java list local reference from the C# list; the finally block deletes
				// it after the call, even if the Java call throws.
				IntPtr intPtr = JavaList<global::Com.Telerik.Testingrecorder.Gestures.GestureTouch>.ToLocalJniHandle(value);
				try
				{
					JValue* obj = stackalloc JValue[1];
					obj[0] = new JValue(intPtr);
					if (GetType() != ThresholdType)
					{
						JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "setTouches", "(Ljava/util/ArrayList;)V"), obj);
					}
					else
					{
						JNIEnv.CallVoidMethod(Handle, id_setTouches_Ljava_util_ArrayList_, obj);
					}
				}
				finally
				{
					JNIEnv.DeleteLocalRef(intPtr);
					// Keeps the C# list alive until Java has finished with the converted
					// reference.
					global::System.GC.KeepAlive(value);
				}
			}
		}

		//
		// Summary:
		//     Performs the operation using the current gesture descriptor.
		//
		// Parameters:
		//   p0:
		//     A query to determine the time to perform the operation.
		//
		//   p1:
		//     The gesture recording callback.
		[Register("performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V", "GetPerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_Handler")]
		protected override unsafe void PerformOperation(global::Com.Telerik.Testing.Api.Query.Query p0, global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback p1)
		{
			// The same dispatch as the properties, with two object arguments: the query and the
			// callback.
			if (id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ == IntPtr.Zero)
			{
				id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ = JNIEnv.GetMethodID(class_ref, "performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V");
			}
			JValue* obj = stackalloc JValue[2];
			obj[0] = new JValue(p0);
			obj[1] = new JValue(p1);
			if (GetType() != ThresholdType)
			{
				JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V"), obj);
			}
			else
			{
				JNIEnv.CallVoidMethod(Handle, id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_, obj);
			}
			// Keeps both arguments reachable until the Java call returns.
			global::System.GC.KeepAlive(p0);
			global::System.GC.KeepAlive(p1);
		}

		/// <summary>
		/// Builds the delegate once and then returns the cached one; the Register attribute names
		/// this method so that the runtime can bind the Java-side method to the delegate.
		/// </summary>
		private static Delegate GetGetRecordingDisplayHeightHandler()
		{
			if (cb_getRecordingDisplayHeight == null)
			{
				cb_getRecordingDisplayHeight = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, int>)n_GetRecordingDisplayHeight);
			}
			return cb_getRecordingDisplayHeight;
		}

		/// <summary>
		/// Called from Java. GetObject finds or creates the C# wrapper for native__this without
		/// taking the reference over, then reads the virtual property so a C# override supplies the
		/// value.
		/// </summary>
		private static int n_GetRecordingDisplayHeight(IntPtr jnienv, IntPtr native__this)
		{
			return Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptors.GestureDescriptor>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).RecordingDisplayHeight;
		}

		private static Delegate GetSetRecordingDisplayHeight_IHandler()
		{
			if (cb_setRecordingDisplayHeight_I == null)
			{
				cb_setRecordingDisplayHeight_I = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, int>)n_SetRecordingDisplayHeight_I);
			}
			return cb_setRecordingDisplayHeight_I;
		}

		/// <summary>
		/// The setter counterpart: resolves the C# object, then assigns through the virtual
		/// property.
		/// </summary>
		private static void n_SetRecordingDisplayHeight_I(IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Telerik.Testingextension.Automation.Descriptors.GestureDescriptor obj = Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptors.GestureDescriptor>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			obj.RecordingDisplayHeight = p0;
		}

		private static Delegate GetGetRecordingDisplayWidthHandler()
		{
			if (cb_getRecordingDisplayWidth == null)
			{
				cb_getRecordingDisplayWidth = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, int>)n_GetRecordingDisplayWidth);
			}
			return cb_getRecordingDisplayWidth;
		}

		/// <summary>
		/// The width counterpart of n_GetRecordingDisplayHeight.
		/// </summary>
		private static int n_GetRecordingDisplayWidth(IntPtr jnienv, IntPtr native__this)
		{
			return Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptors.GestureDescriptor>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).RecordingDisplayWidth;
		}

		private static Delegate GetSetRecordingDisplayWidth_IHandler()
		{
			if (cb_setRecordingDisplayWidth_I == null)
			{
				cb_setRecordingDisplayWidth_I = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, int>)n_SetRecordingDisplayWidth_I);
			}
			return cb_setRecordingDisplayWidth_I;
		}

		/// <summary>
		/// The width counterpart of n_SetRecordingDisplayHeight_I.
		/// </summary>
		private static void n_SetRecordingDisplayWidth_I(IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Telerik.Testingextension.Automation.Descriptors.GestureDescriptor obj = Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptors.GestureDescriptor>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			obj.RecordingDisplayWidth = p0;
		}

		private static Delegate GetGetTouchesHandler()
		{
			if (cb_getTouches == null)
			{
				cb_getTouches = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetTouches);
			}
			return cb_getTouches;
		}

		private static IntPtr n_GetTouches(IntPtr jnienv, IntPtr native__this)
		{
			// Converts the C# list into a new Java local reference that is returned to Java.
			return JavaList<global::Com.Telerik.Testingrecorder.Gestures.GestureTouch>.ToLocalJniHandle(Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptors.GestureDescriptor>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).Touches);
		}

		private static Delegate GetSetTouches_Ljava_util_ArrayList_Handler()
		{
			if (cb_setTouches_Ljava_util_ArrayList_ == null)
			{
				cb_setTouches_Ljava_util_ArrayList_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_SetTouches_Ljava_util_ArrayList_);
			}
			return cb_setTouches_Ljava_util_ArrayList_;
		}

		private static void n_SetTouches_Ljava_util_ArrayList_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testingextension.Automation.Descriptors.GestureDescriptor obj = Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptors.GestureDescriptor>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The incoming list is wrapped with DoNotTransfer, because the reference belongs to
			// the Java caller.
			global::System.Collections.Generic.IList<global::Com.Telerik.Testingrecorder.Gestures.GestureTouch> p = JavaList<global::Com.Telerik.Testingrecorder.Gestures.GestureTouch>.FromJniHandle(native_p0, JniHandleOwnership.DoNotTransfer);
			obj.Touches = p;
		}

		private static Delegate GetPerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_Handler()
		{
			if (cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ == null)
			{
				cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr, IntPtr>)n_PerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_);
			}
			return cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
		}

		private static void n_PerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			// Resolves the C# peers of the descriptor, the query and the callback from the raw
			// handles, without taking ownership of any of them.
			Com.Telerik.Testingextension.Automation.Descriptors.GestureDescriptor gestureDescriptor = Java.Lang.Object.GetObject<Com.Telerik.Testingextension.Automation.Descriptors.GestureDescriptor>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Com.Telerik.Testing.Api.Query.Query p = Java.Lang.Object.GetObject<Com.Telerik.Testing.Api.Query.Query>(native_p0, JniHandleOwnership.DoNotTransfer);
			Descriptor.ICallback p2 = Java.Lang.Object.GetObject<Com.Telerik.Testingextension.Automation.Descriptor.ICallback>(native_p1, JniHandleOwnership.DoNotTransfer);
			// Calls the virtual PerformOperation, so a C# subclass override handles the Java call.
			gestureDescriptor.PerformOperation(p, p2);
		}
	}
}
