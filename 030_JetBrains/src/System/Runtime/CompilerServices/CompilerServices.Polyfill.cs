#if !NET5_0_OR_GREATER
namespace System.Runtime.CompilerServices
{
  using System;

  [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
  internal sealed partial class RefSafetyRulesAttribute : Attribute
  {

    public RefSafetyRulesAttribute(int a)
    {
      Version = a;
    }
  }
}
#endif
