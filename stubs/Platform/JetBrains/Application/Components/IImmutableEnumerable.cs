// Stand-in for the vendor platform's IImmutableEnumerable: every component of a type, as a
// collection that does not change; the container hands it as it hands an IEnumerable of them.
using System.Collections.Generic;

namespace JetBrains.Application.Components
{
  public interface IImmutableEnumerable<out T> : IEnumerable<T>
  {
  }
}
