/*
 * Defines three internal, sealed attributes in System.Runtime.CompilerServices. Each one stores
 * data passed to its constructor in a public readonly field. Every one of them sets AllowMultiple
 * and Inherited to false. NullableContextAttribute holds one byte flag for types, methods and
 * delegates. NullableAttribute holds an array of flags for members, parameters and return values.
 * RefSafetyRulesAttribute holds an integer version on modules.
 */
#nullable enable

namespace System.Runtime.CompilerServices
{

    [AttributeUsage(AttributeTargets.Class |
                    AttributeTargets.Struct |
                    AttributeTargets.Method |
                    AttributeTargets.Interface |
                    AttributeTargets.Delegate,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed class NullableContextAttribute : Attribute
    {
        public readonly byte Flag;

        public NullableContextAttribute(byte flag)
        {
            Flag = flag;
        }
    }

    [AttributeUsage(AttributeTargets.Class |
                    AttributeTargets.Property |
                    AttributeTargets.Field |
                    AttributeTargets.Event |
                    AttributeTargets.Parameter |
                    AttributeTargets.ReturnValue |
                    AttributeTargets.GenericParameter,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        public readonly byte[] NullableFlags;

        /// <summary>
        /// A single byte is wrapped into a one-element array, so readers always treat NullableFlags
        /// as an array; passing 2 yields an array holding just 2.
        /// </summary>
        public NullableAttribute(byte flag)
        {
            NullableFlags = new[] { flag };
        }

        public NullableAttribute(byte[] flags)
        {
            // The array reference is stored as given, not copied, so later changes by the caller
            // show through NullableFlags.
            NullableFlags = flags;
        }
    }

    [AttributeUsage(AttributeTargets.Module,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed class RefSafetyRulesAttribute : Attribute
    {
        public readonly int Version;

        public RefSafetyRulesAttribute(int version)
        {
            Version = version;
        }
    }
}
