/*
 * Declares an internal module-level attribute, allowed once, that records an integer version in a
 * read-only field.
 */
using System;
using System.Runtime.CompilerServices;

namespace System.Runtime.CompilerServices
{
  [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
  internal sealed class RefSafetyRulesAttribute : Attribute
  {
    public readonly int Version;

    public RefSafetyRulesAttribute(int version) {
      this.Version = version;
    }
  }
}
