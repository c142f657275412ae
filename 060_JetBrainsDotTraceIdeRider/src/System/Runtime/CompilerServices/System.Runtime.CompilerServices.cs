/*
 * Defines the attributes that C# nullable reference types and ref safety rules are written to in
 * metadata. They are declared internal so the assembly carries its own copies rather than relying
 * on the runtime library. Each accepts one instance per target and is not inherited.
 */
namespace System.Runtime.CompilerServices
{
    [global::System.AttributeUsage(
        global::System.AttributeTargets.Class |
        global::System.AttributeTargets.Property |
        global::System.AttributeTargets.Field |
        global::System.AttributeTargets.Event |
        global::System.AttributeTargets.Parameter |
        global::System.AttributeTargets.ReturnValue |
        global::System.AttributeTargets.GenericParameter,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed class NullableAttribute : global::System.Attribute
    {
        /// <summary>
        /// Holds one byte per type position: 0 means oblivious, 1 means not annotated and 2 means
        /// annotated.
        /// </summary>
        public readonly global::System.Byte[] NullableFlags;

        /// <summary>
        /// A single-byte array applies its one value to every type position of the target.
        /// </summary>
        public NullableAttribute(global::System.Byte b)
        {
            this.NullableFlags = new global::System.Byte[] { b };
        }

        public NullableAttribute(global::System.Byte[] b)
        {
            this.NullableFlags = b;
        }
    }

    [global::System.AttributeUsage(
        global::System.AttributeTargets.Class |
        global::System.AttributeTargets.Struct |
        global::System.AttributeTargets.Method |
        global::System.AttributeTargets.Interface |
        global::System.AttributeTargets.Delegate,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed class NullableContextAttribute : global::System.Attribute
    {
        /// <summary>
        /// The default nullability byte for members in this scope that carry no NullableAttribute
        /// of their own.
        /// </summary>
        public readonly global::System.Byte Flag;

        public NullableContextAttribute(global::System.Byte b)
        {
            this.Flag = b;
        }
    }

    [global::System.AttributeUsage(
        global::System.AttributeTargets.Module,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed class RefSafetyRulesAttribute : global::System.Attribute
    {
        /// <summary>
        /// The ref safety rules version that the module was compiled under.
        /// </summary>
        public readonly int Version;

        public RefSafetyRulesAttribute(int b)
        {
            this.Version = b;
        }
    }
}
