using System;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.MetadataLite.API.Selectors
{
  /// <summary>Picks well-known methods of a type by their signature.</summary>
  public static class MethodSelectors
  {
    /// <summary>The parameterless ToString.</summary>
    public new static readonly Func<IMetadataMethodLite, bool> ToString =
      method => !method.IsStatic && method.Name == nameof(ToString) && method.Parameters.Length == 0;
  }
}
