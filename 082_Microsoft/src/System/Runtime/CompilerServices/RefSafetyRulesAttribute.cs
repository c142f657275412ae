/*
 * Module-level attribute that can be applied at most once and is not inherited, storing the int
 * passed to its constructor as Version.
 */
namespace System.Runtime.CompilerServices
{

    [AttributeUsage(AttributeTargets.Module, Inherited = false, AllowMultiple = false)]
    internal sealed class RefSafetyRulesAttribute : Attribute
    {
        public readonly int Version;

        public RefSafetyRulesAttribute(int a)
        {
            Version = a;
        }
    }
}
