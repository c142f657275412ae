using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;

namespace Mono.Debugging.Backend.Values.ValueRoles
{
  /// <summary>A pointer or a by-ref, which stands for the value it points to.</summary>
  public interface IPointerLikeValueRole<TValue> : IValueRole<TValue>
  {
    [NotNull] IValueReference<TValue> UnderlyingValueReference { get; }
  }
}
