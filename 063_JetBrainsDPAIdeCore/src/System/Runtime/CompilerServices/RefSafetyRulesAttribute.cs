/*
 * Module-level attribute holding a single integer, which the constructor stores in Version.
 */
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed partial class RefSafetyRulesAttribute : Attribute
    {
        public RefSafetyRulesAttribute(int c) { Version = c; }
    }
}
