using System.Collections.Generic;

namespace Mono.Debugging.Client.CallStacks
{
  /// <summary>
  /// What a frame shows: where it stands in the source, who it is and how it is presented.
  /// </summary>
  public interface IStackFrameProperties
  {
    StackFrameOrigin FrameOrigin { get; }
    SourceLocation SourceLocation { get; }
    long ILOffset { get; }
    string Language { get; }
    bool IsAsync { get; }
    bool IsLambda { get; }
    bool IsCompletedAsync { get; }
    bool IsIterator { get; }
    bool IsExceptionTrace { get; }
    bool IsDebuggerHidden { get; }
    bool HasDebugInfo { get; }
    StackFrameIdentity Identity { get; }
    MethodSignaturePresentations Presentations { get; }
    MethodSignaturePresentation Presentation { get; }
    uint MethodToken { get; }
    StackFrameKind FrameKind { get; }
    bool CanRefresh { get; }
    IReadOnlyCollection<ValuePresentationPart> ExtraPresentation { get; }
    string Dump();
  }
}
