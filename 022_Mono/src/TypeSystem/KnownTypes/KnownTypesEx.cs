/*
 * Picks the known types of the app domain that the frame belongs to, so callers need not read its
 * domain id themselves.
 */
using JetBrains.Annotations;
using Mono.Debugging;
using Mono.Debugging.Client.CallStacks;

namespace TypeSystem.KnownTypes
{
  public static class KnownTypesEx
  {
    /// <summary>The well-known types of the frame's app domain.</summary>
    [NotNull]
    public static IDomainKnownTypes<TValue> ForFrame<TValue>([NotNull] this IKnownTypes<TValue> knownTypes, [NotNull] IStackFrame frame)
      where TValue : class =>
      knownTypes.ForDomain(frame.GetAppDomainId());
  }
}
