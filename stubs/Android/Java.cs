// Stand-in for the Java bridge of Mono.Android: only what FleetView uses.
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        /// <summary>
        /// Always IntPtr.Zero in this stub, while in Mono.Android it is the JNI reference to the
        /// Java peer.
        /// </summary>
        public IntPtr Handle { get; } = IntPtr.Zero;

        public Object()
        {
        }

        public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
        {
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        // A boxed int, as Xamarin turns an int into java.lang.Integer.
        private sealed class Integer : Object
        {
            public int Value;
        }

        public static implicit operator Object(int value) => new Integer { Value = value };

        public static explicit operator int(Object value) => ((Integer)value).Value;
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer,
        TransferLocalRef
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public class GeneratedEnumAttribute : Attribute
    {
    }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
