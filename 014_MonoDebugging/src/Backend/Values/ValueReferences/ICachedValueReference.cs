using JetBrains.Annotations;
using Mono.Debugging.Client.Values.Render;

namespace Mono.Debugging.Backend.Values.ValueReferences
{
  /// <summary>A reference that keeps the value it read until <see cref="ResetCache"/>.</summary>
  public interface ICachedValueReference<TValue> : IValueReference<TValue>
  {
    TValue GetValueNoCache([NotNull] IValueFetchOptions options);

    void ResetCache();
  }
}
