// Stand-in for Mono.Android's Android.Runtime: the JNI interop that bindings call. There is no Java VM
// here: calls reach it and return (no class, no field, no result), and created instances get a handle.
using System;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
    }

    public static partial class JNIEnv
    {
        internal static object GetPeer(IntPtr handle) => null;
    }
}
