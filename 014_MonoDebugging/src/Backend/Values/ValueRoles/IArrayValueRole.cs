using System.Collections.Generic;
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;

namespace Mono.Debugging.Backend.Values.ValueRoles
{
  public interface IArrayValueRole<TValue> : IValueRole<TValue>
  {
    /// <summary>The length of each dimension.</summary>
    [NotNull] int[] Dimensions { get; }

    [NotNull] IValueReference<TValue> GetElementReference(params int[] indices);

    /// <summary>Every element, in index order.</summary>
    [NotNull] IEnumerable<IValueReference<TValue>> GetElementReferences();
  }
}
