/*
 * Describes the role of an array value. It gives the shape through Rank, Dimensions and
 * BaseIndices, and takes one index per dimension for each element. Elements can be read and
 * written directly, or handed out as references, one at a time or all in index order.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Backend.Values.ValueRoles
{
  public interface IArrayValueRole<TValue> : IValueRole<TValue>
  {
    int Rank { get; }

    /// <summary>The length of each dimension.</summary>
    [NotNull] int[] Dimensions { get; }

    /// <summary>The lower bound of each dimension.</summary>
    [NotNull] int[] BaseIndices { get; }

    [NotNull] IMetadataTypeLite ElementType { get; }

    TValue GetElement([NotNull] params int[] indices);

    void SetElement(TValue newElementValue, [NotNull] params int[] indices);

    [NotNull] IValueReference<TValue> GetElementReference([NotNull] params int[] indices);

    /// <summary>Every element, in index order.</summary>
    [NotNull] IEnumerable<IValueReference<TValue>> GetElementReferences();
  }
}
