using Debugger.Common;
using JetBrains.Annotations;

namespace Mono.Debugging.Backend.Values.ValueReferences
{
  public interface IPersistentTagOwner
  {
    /// <summary>Null when the object cannot be recognised again later.</summary>
    [CanBeNull] IPersistentTag Tag { get; }
  }
}
