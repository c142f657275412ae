/*
 * Declares an internal attribute that holds one integer version number for a module.
 */
namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// It can be applied at most once per module and is not inherited.
    /// </summary>
    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed class RefSafetyRulesAttribute : Attribute
    {
        public readonly int Version;

        public RefSafetyRulesAttribute(int version) { Version = version; }
    }
}
