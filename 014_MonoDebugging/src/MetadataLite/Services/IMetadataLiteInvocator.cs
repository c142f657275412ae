using JetBrains.Annotations;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.MetadataLite.Services
{
  /// <summary>Calls methods in the debuggee.</summary>
  public interface IMetadataLiteInvocator<TValue>
  {
    /// <summary>
    /// Calls the method of the constructed type on the object (null for a static method) with the
    /// arguments, and gives its result (a void value for a void method).
    /// </summary>
    [NotNull]
    TValue CallMethod([NotNull] IStackFrame frame, [NotNull] IValueFetchOptions options, [NotNull] IMetadataTypeLite constructedType,
      [NotNull] IMetadataMethodLite method, [NotNull] IMetadataTypeLite[] methodTypeArguments, [CanBeNull] TValue thisObject,
      [NotNull] params TValue[] arguments);
  }
}
