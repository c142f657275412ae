using System.Collections.Generic;
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;

namespace Mono.Debugging.Backend.Values.ValueRoles
{
  /// <summary>A role that knows its value's children as references (an array's elements, a collection's items, ...).</summary>
  public interface IChildReferencesEnumerator<TValue>
  {
    [NotNull] IEnumerable<IValueReference<TValue>> GetChildReferences();
  }
}
