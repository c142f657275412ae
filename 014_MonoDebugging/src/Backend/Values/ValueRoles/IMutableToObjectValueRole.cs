using JetBrains.Annotations;

namespace Mono.Debugging.Backend.Values.ValueRoles
{
  /// <summary>A value that can be seen as an object: an object itself, or a struct or enum value that is boxed for it.</summary>
  public interface IMutableToObjectValueRole<TValue> : IValueRole<TValue>
  {
    [NotNull] IObjectValueRole<TValue> ToObject();
  }
}
