using System;

#pragma warning disable 1591

// MelbeTra disable once CheckNamespace
namespace Microsoft.CodeAnalysis
{
  /// <summary>
  /// The compiler recognizes this type by its exact name and namespace, so neither may change.
  /// </summary>
  internal sealed class EmbeddedAttribute : Attribute
  {
  }
}
