/*
 * Declares an internal attribute that stores one byte flag. It is allowed once on delegates,
 * methods, interfaces, classes or structs, and derived types do not inherit it.
 */
namespace System.Runtime.CompilerServices
{
    [AttributeUsageAttribute(AttributeTargets.Delegate | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableContextAttribute : Attribute
    {
        public readonly byte Flag;

        public NullableContextAttribute(byte flag)
        {
            Flag = flag;
        }
    }
}
