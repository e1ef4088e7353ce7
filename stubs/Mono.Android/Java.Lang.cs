// Stand-in for Mono.Android's Java.Lang: the Java peer base and the plain Java types the parts name.
// A peer holds a handle from the JNI stand-in (Android.Runtime.cs); nothing runs on a Java side.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IJavaObject
    {
        IntPtr handle;

        public Object()
        {
        }

        protected Object(IntPtr javaReference, JniHandleOwnership transfer)
        {
            handle = javaReference;
        }

        public IntPtr Handle => handle;

        public Class Class => new Class(GetType());

        protected virtual IntPtr ThresholdClass => IntPtr.Zero;

        protected virtual Type ThresholdType => typeof(Object);

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            handle = value;
        }

        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            return JNIEnv.GetPeer(handle) as T;
        }

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            return GetObject<T>(handle, transfer);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public class Class : Object
    {
        public Class(Type type)
        {
            Type = type;
        }

        /// <summary>The managed type the class stands for (stand-in only).</summary>
        public Type Type { get; }
    }
}
