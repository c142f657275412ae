#if !NET6_0_OR_GREATER
// MelbeTra disable once CheckNamespace
namespace Microsoft.CodeAnalysis
{
  using System;

  internal sealed class EmbeddedAttribute : Attribute
  {

  }
}
#endif
