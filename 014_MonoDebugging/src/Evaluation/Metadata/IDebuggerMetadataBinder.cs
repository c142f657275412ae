using JetBrains.Annotations;
using Mono.Debugging.Client.CallStacks;
using TypeSystem;

namespace Mono.Debugging.Evaluation.Metadata
{
  /// <summary>Maps a type of the debuggee, made concrete in a frame, to the metadata type of the debugger's reader.</summary>
  public interface IDebuggerMetadataBinder<out TMetadataType>
  {
    [CanBeNull]
    TMetadataType ToMetadataType([NotNull] IStackFrame stackFrame, [NotNull] IReifiedType type);
  }
}
