/*
 * Declares internal copies of the two attributes the C# compiler uses to record nullable reference
 * annotations: one holds per-type byte flags, and the other holds a default flag for a class,
 * method or similar context.
 */
using System;

namespace System.Runtime.CompilerServices {
    [AttributeUsageAttribute(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableAttribute : Attribute {
        public readonly byte[] NullableFlags;
        /// <summary>
        /// Wraps the single byte in a one-element array, so NullableFlags is an array whichever
        /// constructor is used.
        /// </summary>
        public NullableAttribute(byte c) {
            NullableFlags = new byte[]{c};
        }
        public NullableAttribute(byte[] c) {
            // Stores the given array as is, without copying it.
            NullableFlags = c;
        }
    }

    [AttributeUsageAttribute(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableContextAttribute : Attribute {
        public readonly byte Flag;
        public NullableContextAttribute(byte c) {
            Flag = c;
        }
    }
}
