/*
 * Round-trips one owning context: Serialize writes an empty string, and Deserialize ignores its
 * input and always returns the captured context.
 */
using JetBrains.Annotations;
using JetBrains.Util;

namespace JetBrains.Ijent;

internal class IjentInteractionContextSerializer(
  [NotNull] IInteractionContext ijentInteractionContext)
  : IInteractionContextSerializer
{
  public string Serialize(IInteractionContext context) => string.Empty;

  public IInteractionContext? Deserialize(string data) => ijentInteractionContext;
}
