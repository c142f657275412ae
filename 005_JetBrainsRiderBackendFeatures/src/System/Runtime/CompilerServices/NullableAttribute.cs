/*
 * Declares an internal attribute that holds a byte array of nullability flags. The single-byte
 * constructor wraps its flag in a one-element array.
 */
namespace System.Runtime.CompilerServices
{
    [AttributeUsageAttribute(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        public readonly byte[] NullableFlags;

        public NullableAttribute(byte flag)
        {
            NullableFlags = new[] { flag };
        }

        public NullableAttribute(byte[] flags)
        {
            // Keeps a reference to the caller's array, so later changes to it show through
            // NullableFlags.
            NullableFlags = flags;
        }
    }
} 
