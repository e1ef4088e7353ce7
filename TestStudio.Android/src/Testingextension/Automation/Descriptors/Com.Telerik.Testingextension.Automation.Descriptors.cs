/*
 * Exposes three Java descriptor classes to managed code through JNI: each managed object wraps a
 * Java instance reached by its Handle, and each bound member forwards to the Java method with the
 * matching name and signature. Java class references and method IDs are looked up lazily on first
 * use and kept in static fields shared by all instances of a class. Calls in the other direction
 * go through a lazily built delegate named in each method's Register attribute, whose static n_
 * method rebuilds managed wrappers from raw handles and calls the virtual managed method. Each
 * forwarding method compares the runtime type with ThresholdType to choose virtual or nonvirtual
 * Java dispatch, which keeps a managed subclass that calls base from looping back into its own
 * override.
 */
using System;
using Android.Runtime;

namespace Com.Telerik.Testingextension.Automation.Descriptors
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='RotateDescriptor']"
    [Register("com/telerik/testingextension/automation/descriptors/RotateDescriptor", DoNotGenerateAcw=true)]
    public partial class RotateDescriptor : global::Com.Telerik.Testingextension.Automation.QueryDescriptor {
        /// <summary>
        /// Cached JNI reference to the Java class, zero until class_ref is first read, then shared
        /// by every instance and by all the method-ID lookups in this class.
        /// </summary>
        internal static IntPtr java_class_handle;
        internal static IntPtr class_ref {
            get {
                // FindClass looks the class up only while the cached handle is still zero and
                // stores the result through the ref argument, so later reads return the stored
                // reference.
                return JNIEnv.FindClass ("com/telerik/testingextension/automation/descriptors/RotateDescriptor", ref java_class_handle);
            }
        }

        /// <summary>
        /// Names the Java class that holds this binding's implementations; together with
        /// ThresholdType it lets the forwarding methods call exactly this class's Java code when
        /// the object is really a managed subclass.
        /// </summary>
        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }

        /// <summary>
        /// Compared with GetType() in every forwarding method: equal means a plain
        /// RotateDescriptor, unequal means a managed subclass and triggers nonvirtual dispatch.
        /// </summary>
        protected override global::System.Type ThresholdType {
            get { return typeof (RotateDescriptor); }
        }

        /// <summary>
        /// Wraps a Java object that already exists, such as one handed back from Java; transfer
        /// says whether this wrapper takes over the given reference or must leave it alone.
        /// </summary>
        protected RotateDescriptor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        /// <summary>
        /// Method ID of the Java constructor taking a dependency provider, filled on the first
        /// construction of an exact RotateDescriptor and reused after that.
        /// </summary>
        static IntPtr id_ctor_Lcom_telerik_testing_DependencyProvider_;
        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='RotateDescriptor']/constructor[@name='RotateDescriptor' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.DependencyProvider']]"
        [Register (".ctor", "(Lcom/telerik/testing/DependencyProvider;)V", "")]
        public unsafe RotateDescriptor (global::Com.Telerik.Testing.IDependencyProvider p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // The base constructor was given a zero handle, so a nonzero Handle here means the
            // runtime already bound a Java object to this wrapper, for instance when Java created
            // the instance first; creating a second Java object would leave that one unattached.
            if (Handle != IntPtr.Zero)
                return;

            // The argument array lives on the stack only for this constructor; each JValue carries
            // the JNI handle of p0, not the managed object itself.
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (p0);
            // A managed subclass needs an instance of its own Java peer type, so creation is
            // routed by the runtime type and the JNI signature instead of this class's cached
            // constructor ID.
            if (GetType () != typeof (RotateDescriptor)) {
                SetHandle (
                        global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Lcom/telerik/testing/DependencyProvider;)V", __args),
                        JniHandleOwnership.TransferLocalRef);
                // Runs the Java constructor on the instance allocated just above; Handle is
                // already set at this point, so Java code reached during construction maps back to
                // this wrapper.
                global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Lcom/telerik/testing/DependencyProvider;)V", __args);
                return;
            }

            // Looked up once per process and reused by every later construction of this exact
            // type.
            if (id_ctor_Lcom_telerik_testing_DependencyProvider_ == IntPtr.Zero)
                id_ctor_Lcom_telerik_testing_DependencyProvider_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/telerik/testing/DependencyProvider;)V");
            // TransferLocalRef hands the JNI local reference to the wrapper, which takes ownership
            // of it instead of leaving it to the caller.
            SetHandle (
                    global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args),
                    JniHandleOwnership.TransferLocalRef);
            JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args);
            // Keeps p0 reachable until the Java constructor has returned, because the argument
            // array holds only its handle and collecting p0 early could release that handle
            // mid-call.
            GC.KeepAlive (p0);
        }

        /// <summary>
        /// Delegate for Java-to-managed calls of performOperation, created once on demand and then
        /// shared by all instances.
        /// </summary>
        static Delegate cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
#pragma warning disable 0169
        static Delegate GetPerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_Handler ()
        {
            // Lazy creation without a lock; concurrent first calls could each build a delegate for
            // the same static method, and the last stored one is kept.
            if (cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ == null)
                cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_PerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_);
            return cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
        }

        /// <summary>
        /// Native entry point: receives the JNI environment, the Java this and two raw object
        /// references, all of them owned by the Java caller.
        /// </summary>
        static void n_PerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
        {
            // DoNotTransfer because these references belong to the Java caller's frame, so the
            // managed wrappers must not take ownership of or delete them.
            global::Com.Telerik.Testingextension.Automation.Descriptors.RotateDescriptor __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptors.RotateDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Com.Telerik.Testing.Api.Query.Query p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Query> (native_p0, JniHandleOwnership.DoNotTransfer);
            global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback p1 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback> (native_p1, JniHandleOwnership.DoNotTransfer);
            // Invokes the virtual managed method, so an override in a managed subclass is what
            // actually runs for a Java-side call.
            __this.PerformOperation (p0, p1);
        }
#pragma warning restore 0169

        /// <summary>
        /// Method ID for the plain virtual call path, cached on first use of PerformOperation.
        /// </summary>
        static IntPtr id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='RotateDescriptor']/method[@name='performOperation' and count(parameter)=2 and parameter[1][@type='com.telerik.testing.api.query.Query'] and parameter[2][@type='com.telerik.testingextension.automation.Descriptor.Callback']]"
        [Register ("performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V", "GetPerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_Handler")]
        protected override unsafe void PerformOperation (global::Com.Telerik.Testing.Api.Query.Query p0, global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback p1)
        {
            if (id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ == IntPtr.Zero)
                id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ = JNIEnv.GetMethodID (class_ref, "performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V");
            JValue* __args = stackalloc JValue [2];
            __args [0] = new JValue (p0);
            __args [1] = new JValue (p1);
            // Example: a managed subclass overrides PerformOperation and calls base, landing here
            // with GetType() equal to the subclass; a virtual Java call would dispatch back into
            // the override through n_PerformOperation and recurse forever, so the nonvirtual call
            // runs this class's Java implementation directly. That branch fetches its method ID on
            // every call rather than caching it.
            if (GetType () == ThresholdType)
                JNIEnv.CallVoidMethod  (Handle, id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_, __args);
            else
                JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V"), __args);
            // Both arguments stay reachable until the Java call has returned, for the same reason
            // as in the constructor.
            GC.KeepAlive (p0);
            GC.KeepAlive (p1);
        }

    }

    [global::Android.Runtime.Register ("com/telerik/testingextension/automation/descriptors/ScreenshotDescriptor", DoNotGenerateAcw=true)]
    public partial class ScreenshotDescriptor : global::Com.Telerik.Testingextension.Automation.Descriptor {
        /// <summary>
        /// Per-class cache of the Java class reference, kept apart from any same-named member of
        /// the base class by the new modifier.
        /// </summary>
        internal static new IntPtr java_class_handle;
        internal static new IntPtr class_ref {
            get {
                return JNIEnv.FindClass ("com/telerik/testingextension/automation/descriptors/ScreenshotDescriptor", ref java_class_handle);
            }
        }

        /// <summary>
        /// Same role as in RotateDescriptor; this class binds only constructors, so these overrides
        /// serve whatever dispatch the inherited members perform.
        /// </summary>
        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }

        protected override global::System.Type ThresholdType {
            get { return typeof (ScreenshotDescriptor); }
        }

        /// <summary>
        /// Wraps an existing Java ScreenshotDescriptor without creating a new Java object.
        /// </summary>
        protected ScreenshotDescriptor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        static IntPtr id_ctor_Lcom_telerik_testing_DependencyProvider_;
        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='ScreenshotDescriptor']/constructor[@name='ScreenshotDescriptor' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.DependencyProvider']]"
        [Register (".ctor", "(Lcom/telerik/testing/DependencyProvider;)V", "")]
        public unsafe ScreenshotDescriptor (global::Com.Telerik.Testing.IDependencyProvider p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Same early return as in RotateDescriptor when the runtime has already bound a Java
            // object to this wrapper.
            if (Handle != IntPtr.Zero)
                return;

            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (p0);
            // A managed subclass gets an instance of its own Java peer type, created by signature
            // rather than by the cached constructor ID.
            if (GetType () != typeof (ScreenshotDescriptor)) {
                SetHandle (
                        global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Lcom/telerik/testing/DependencyProvider;)V", __args),
                        JniHandleOwnership.TransferLocalRef);
                global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Lcom/telerik/testing/DependencyProvider;)V", __args);
                return;
            }

            // Cached only on the path for an exact ScreenshotDescriptor; subclasses never fill or
            // read it.
            if (id_ctor_Lcom_telerik_testing_DependencyProvider_ == IntPtr.Zero)
                id_ctor_Lcom_telerik_testing_DependencyProvider_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/telerik/testing/DependencyProvider;)V");
            SetHandle (
                    global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args),
                    JniHandleOwnership.TransferLocalRef);
            JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args);
            // Keeps the provider alive until the Java constructor has finished using its handle.
            GC.KeepAlive (p0);
        }

    }

    // Metadata.xml XPath class reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='SelectRowDescriptor']"
    [global::Android.Runtime.Register ("com/telerik/testingextension/automation/descriptors/SelectRowDescriptor", DoNotGenerateAcw=true)]
    public partial class SelectRowDescriptor : global::Com.Telerik.Testingextension.Automation.QueryDescriptor {
        /// <summary>
        /// Separate class-reference cache for SelectRowDescriptor, so its method IDs are resolved
        /// against this Java class and not a base class.
        /// </summary>
        internal static new IntPtr java_class_handle;
        internal static new IntPtr class_ref {
            get {
                return JNIEnv.FindClass ("com/telerik/testingextension/automation/descriptors/SelectRowDescriptor", ref java_class_handle);
            }
        }

        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }

        /// <summary>
        /// Threshold type checked by PerformOperation, SetGroup and SetRow to choose between
        /// virtual and nonvirtual Java calls.
        /// </summary>
        protected override global::System.Type ThresholdType {
            get { return typeof (SelectRowDescriptor); }
        }

        /// <summary>
        /// Wraps an existing Java SelectRowDescriptor, e.g. one returned by other Java code.
        /// </summary>
        protected SelectRowDescriptor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        static IntPtr id_ctor_Lcom_telerik_testing_DependencyProvider_;
        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='SelectRowDescriptor']/constructor[@name='SelectRowDescriptor' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.DependencyProvider']]"
        [Register (".ctor", "(Lcom/telerik/testing/DependencyProvider;)V", "")]
        public unsafe SelectRowDescriptor (global::Com.Telerik.Testing.IDependencyProvider p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Returns early when the runtime has already attached a Java object, so no second Java
            // instance is created.
            if (Handle != IntPtr.Zero)
                return;

            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (p0);
            // Managed subclasses are created through their own Java peer type, looked up by the
            // runtime from GetType().
            if (GetType () != typeof (SelectRowDescriptor)) {
                SetHandle (
                        global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Lcom/telerik/testing/DependencyProvider;)V", __args),
                        JniHandleOwnership.TransferLocalRef);
                global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Lcom/telerik/testing/DependencyProvider;)V", __args);
                return;
            }

            // Constructor ID cached for later constructions of this exact type.
            if (id_ctor_Lcom_telerik_testing_DependencyProvider_ == IntPtr.Zero)
                id_ctor_Lcom_telerik_testing_DependencyProvider_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/telerik/testing/DependencyProvider;)V");
            SetHandle (
                    global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args),
                    JniHandleOwnership.TransferLocalRef);
            JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args);
            // Keeps p0 alive until the Java constructor returns, since only its handle was placed
            // in the argument array.
            GC.KeepAlive (p0);
        }

        /// <summary>
        /// Shared delegate for Java calls into a managed PerformOperation override, created on
        /// first request.
        /// </summary>
        static Delegate cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
#pragma warning disable 0169
        static Delegate GetPerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_Handler ()
        {
            if (cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ == null)
                cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_PerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_);
            return cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
        }

        /// <summary>
        /// Converts the raw references from Java into managed wrappers without taking ownership,
        /// then dispatches virtually so a managed override runs.
        /// </summary>
        static void n_PerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
        {
            global::Com.Telerik.Testingextension.Automation.Descriptors.SelectRowDescriptor __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptors.SelectRowDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Com.Telerik.Testing.Api.Query.Query p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Query> (native_p0, JniHandleOwnership.DoNotTransfer);
            global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback p1 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback> (native_p1, JniHandleOwnership.DoNotTransfer);
            __this.PerformOperation (p0, p1);
        }
#pragma warning restore 0169

        static IntPtr id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='SelectRowDescriptor']/method[@name='performOperation' and count(parameter)=2 and parameter[1][@type='com.telerik.testing.api.query.Query'] and parameter[2][@type='com.telerik.testingextension.automation.Descriptor.Callback']]"
        [Register ("performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V", "GetPerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_Handler")]
        protected override unsafe void PerformOperation (global::Com.Telerik.Testing.Api.Query.Query p0, global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback p1)
        {
            if (id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ == IntPtr.Zero)
                id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ = JNIEnv.GetMethodID (class_ref, "performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V");
            JValue* __args = stackalloc JValue [2];
            __args [0] = new JValue (p0);
            __args [1] = new JValue (p1);
            // Same dispatch rule as RotateDescriptor: a managed subclass calling base reaches the
            // Java implementation through the nonvirtual call instead of bouncing back into its
            // override.
            if (GetType () == ThresholdType)
                JNIEnv.CallVoidMethod  (Handle, id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_, __args);
            else
                JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V"), __args);
            // Arguments kept reachable until the Java call completes, because the JValue array
            // holds only handles.
            GC.KeepAlive (p0);
            GC.KeepAlive (p1);
        }

        /// <summary>
        /// Delegate for Java calls of setGroup into a managed override, built once and reused.
        /// </summary>
        static Delegate cb_setGroup_Ljava_lang_Integer_;
#pragma warning disable 0169
        /// <summary>
        /// Named in SetGroup's Register attribute and reached only by that name, not by any direct
        /// managed call.
        /// </summary>
        static Delegate GetSetGroup_Ljava_lang_Integer_Handler ()
        {
            if (cb_setGroup_Ljava_lang_Integer_ == null)
                cb_setGroup_Ljava_lang_Integer_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetGroup_Ljava_lang_Integer_);
            return cb_setGroup_Ljava_lang_Integer_;
        }

        /// <summary>
        /// Three-argument native entry: JNI environment, the Java this and the Integer reference.
        /// </summary>
        static void n_SetGroup_Ljava_lang_Integer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Telerik.Testingextension.Automation.Descriptors.SelectRowDescriptor __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptors.SelectRowDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The Java argument is an Integer object, so it arrives as a reference and is wrapped
            // like any other Java object instead of being read as a number.
            global::Java.Lang.Integer p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (native_p0, JniHandleOwnership.DoNotTransfer);
            // Virtual call, so a managed subclass override of SetGroup handles calls made from
            // Java.
            __this.SetGroup (p0);
        }
#pragma warning restore 0169

        /// <summary>
        /// Method ID for setGroup, resolved against this class on first use.
        /// </summary>
        static IntPtr id_setGroup_Ljava_lang_Integer_;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='SelectRowDescriptor']/method[@name='setGroup' and count(parameter)=1 and parameter[1][@type='java.lang.Integer']]"
        [Register ("setGroup", "(Ljava/lang/Integer;)V", "GetSetGroup_Ljava_lang_Integer_Handler")]
        public virtual unsafe void SetGroup (global::Java.Lang.Integer p0)
        {
            // Caller passes a Java.Lang.Integer, not a managed int, so a value like 2 must be
            // boxed first, e.g. new Java.Lang.Integer(2).
            if (id_setGroup_Ljava_lang_Integer_ == IntPtr.Zero)
                id_setGroup_Ljava_lang_Integer_ = JNIEnv.GetMethodID (class_ref, "setGroup", "(Ljava/lang/Integer;)V");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (p0);
            // Exact type takes the virtual path; a managed subclass gets a nonvirtual call so
            // calling base does not recurse through n_SetGroup.
            if (GetType () == ThresholdType)
                JNIEnv.CallVoidMethod  (Handle, id_setGroup_Ljava_lang_Integer_, __args);
            else
                JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setGroup", "(Ljava/lang/Integer;)V"), __args);
            // Keeps the Integer wrapper alive until Java has finished with its handle.
            GC.KeepAlive (p0);
        }

        /// <summary>
        /// Delegate for Java calls of setRow into a managed override, created lazily.
        /// </summary>
        static Delegate cb_setRow_I;
#pragma warning disable 0169
        /// <summary>
        /// Named in SetRow's Register attribute; the signature here takes a plain int, matching the
        /// Java primitive parameter.
        /// </summary>
        static Delegate GetSetRow_IHandler ()
        {
            if (cb_setRow_I == null)
                cb_setRow_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetRow_I);
            return cb_setRow_I;
        }

        /// <summary>
        /// The row number arrives as a JNI int, so no wrapper lookup is needed for it.
        /// </summary>
        static void n_SetRow_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            // Looks up the managed wrapper for the Java this and calls its virtual SetRow, so an
            // override handles the call.
            global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptors.SelectRowDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).SetRow (p0);
        }
#pragma warning restore 0169

        /// <summary>
        /// Method ID for setRow, cached on first call and reused for every instance.
        /// </summary>
        static IntPtr id_setRow_I;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='SelectRowDescriptor']/method[@name='setRow' and count(parameter)=1 and parameter[1][@type='int']]"
        [Register ("setRow", "(I)V", "GetSetRow_IHandler")]
        public virtual unsafe void SetRow (int p0)
        {
            // Resolved against this class's Java type, as the signature shows a single primitive
            // int parameter.
            if (id_setRow_I == IntPtr.Zero)
                id_setRow_I = JNIEnv.GetMethodID (class_ref, "setRow", "(I)V");
            JValue* __args = stackalloc JValue [1];
            // The int is copied into the JValue by value, so unlike SetGroup there is no object to
            // keep alive after the Java call.
            __args [0] = new JValue (p0);
            // A managed subclass calling base is routed to the Java implementation directly, using
            // a method ID fetched afresh on each such call.
            if (GetType () == ThresholdType)
                JNIEnv.CallVoidMethod  (Handle, id_setRow_I, __args);
            else
                JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setRow", "(I)V"), __args);
        }

    }
}
