using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;

namespace Mono.Debugging.Backend.Values.ValueRoles
{
  /// <summary>A pointer or a by-ref, which stands for the value it points to.</summary>
  public interface IPointerLikeValueRole<TValue> : IValueRole<TValue>
  {
    /// <summary>True for a by-ref (a managed pointer), false for an unmanaged pointer.</summary>
    bool IsManagedPointer { get; }

    ulong Address { get; }

    [NotNull] IValueReference<TValue> UnderlyingValueReference { get; }
  }
}
