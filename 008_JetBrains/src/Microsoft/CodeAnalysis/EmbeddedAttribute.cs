#pragma warning disable 1591

using System;

// MelbeTra disable once CheckNamespace
namespace Microsoft.CodeAnalysis
{
  /// <summary>
  /// A compiler-recognised marker type, declared locally so that the attributes below can be
  /// emitted.
  /// </summary>
  sealed class EmbeddedAttribute : Attribute
  {
  }
}
