/*
 * Declares an internal attribute allowed once per module and not inherited, holding one integer
 * Version that its constructor sets.
 */
namespace System.Runtime.CompilerServices
{
  [global::System.AttributeUsage(global::System.AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
  internal sealed class RefSafetyRulesAttribute : global::System.Attribute
  {
    public readonly int Version;

    public RefSafetyRulesAttribute(int r)
    {
      this.Version = r;
    }
  }
}
