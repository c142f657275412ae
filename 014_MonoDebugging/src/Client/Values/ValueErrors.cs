using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;

namespace Mono.Debugging.Client.Values
{
  /// <summary>The value errors under the name the client side gives them; they are the backend's <see cref="Backend.Values.ValueReferences.ValueErrors"/>.</summary>
  public static class ValueErrors
  {
    [NotNull] public static ValueException ValueError([NotNull] string message) => Backend.Values.ValueReferences.ValueErrors.ValueError(message);
  }
}
