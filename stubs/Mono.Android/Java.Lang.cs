// Stand-in for Mono.Android's Java.Lang: the Java peer base and the plain Java types the parts name.
// A peer holds a handle from the JNI stand-in (Android.Runtime.cs); nothing runs on a Java side.
using System;
using Android.Runtime;

namespace Java.Lang
{
    /// <summary>
    /// The ownership transfer flags are ignored throughout, where Mono.Android uses them to keep or
    /// release the JNI reference.
    /// </summary>
    public class Object : IJavaObject
    {
        IntPtr handle;

        public Object()
        {
        }

        protected Object(IntPtr javaReference, JniHandleOwnership transfer)
        {
            SetHandle(javaReference, transfer);
        }

        public IntPtr Handle => handle;

        /// <summary>
        /// Makes a new Class on each call, and it stands for the managed type rather than a Java
        /// class.
        /// </summary>
        public Class Class => new Class(GetType());

        protected virtual IntPtr ThresholdClass => IntPtr.Zero;

        protected virtual Type ThresholdType => typeof(Object);

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            handle = value;
            JNIEnv.Register(value, this);
        }

        /// <summary>
        /// Gives only a peer already registered for the handle, else null, where Mono.Android makes
        /// a new peer of type T for an unknown handle.
        /// </summary>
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
            JNIEnv.Unregister(handle);
            handle = IntPtr.Zero;
        }

        public static implicit operator Object(int value) => new Integer(value);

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

    public interface ICharSequence : IJavaObject
    {
        int Length();

        string ToString();
    }

    public static class ICharSequenceExtensions
    {
        public static string SubSequence(this ICharSequence text, int start, int end) => text.ToString().Substring(start, end - start);
    }

    public interface IRunnable : IJavaObject
    {
        void Run();
    }

    public abstract class Enum : Object
    {
        protected Enum(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public class String : Object, ICharSequence
    {
        readonly string value;

        public String(string value)
        {
            this.value = value ?? string.Empty;
        }

        public int Length() => value.Length;

        public override string ToString() => value;

        public override bool Equals(object obj) => obj is String other && other.value == value;

        public override int GetHashCode() => value.GetHashCode();
    }

    public sealed class Integer : Object
    {
        readonly int value;

        public Integer(int value)
        {
            this.value = value;
        }

        public int IntValue() => value;

        public static explicit operator int(Integer value) => value.value;

        public override bool Equals(object obj) => obj is Integer other && other.value == value;

        public override int GetHashCode() => value;

        public override string ToString() => value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    public sealed class Boolean : Object
    {
        readonly bool value;

        public Boolean(bool value)
        {
            this.value = value;
        }

        public bool BooleanValue() => value;
    }

    public sealed class Double : Object
    {
        /// <summary>Java's parse: invariant digits with '.', surrounding blanks ignored; anything else throws
        /// NumberFormatException.</summary>
        public static double ParseDouble(string s)
        {
            if (s != null && double.TryParse(s.Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var result))
                return result;
            throw new NumberFormatException(s == null ? "null" : "For input string: \"" + s + "\"");
        }
    }

    public sealed class Math : Object
    {
        public static int Min(int a, int b) => System.Math.Min(a, b);
    }

    public class Throwable : System.Exception, IJavaObject
    {
        public Throwable(string message) : base(message)
        {
        }

        /// <summary>
        /// Always zero: a throwable here has no Java peer, unlike Mono.Android's, which wraps a
        /// Java exception object.
        /// </summary>
        public IntPtr Handle => IntPtr.Zero;

        public void Dispose()
        {
        }
    }

    public class Exception : Throwable
    {
        public Exception(string message) : base(message)
        {
        }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException(string message) : base(message)
        {
        }
    }

    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException(string message) : base(message)
        {
        }
    }

    public class NumberFormatException : IllegalArgumentException
    {
        public NumberFormatException(string message) : base(message)
        {
        }
    }

    public class Thread : Object
    {
    }
}
