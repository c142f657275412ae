/*
 * Gets a debuggee value's type from its metadata provider and asks the session's type universe for
 * that type as realized in the stack frame's app domain. The answer is cast to the provider's
 * value type.
 */
using JetBrains.Annotations;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Evaluation;
using TypeSystem;

namespace Mono.Debugging.MetadataLite.Services
{
  public static class ValueMetadataProviderEx
  {
    /// <summary>The value's runtime type made concrete in the frame's app domain.</summary>
    [NotNull]
    public static IReifiedType<TValue> GetReifiedType<TValue>([NotNull] this IValueMetadataProvider<TValue> provider,
      [NotNull] TValue value, [NotNull] IStackFrame frame) =>
      (IReifiedType<TValue>)frame.DebuggerSession.TypeUniverse.GetReifiedType(frame.GetAppDomainId(), provider.GetValueType(value));
  }
}
