/*
 * Holds immutable details of an async method: the sequence point at its await, its module name,
 * its signature presentations, and an optional method token, module version id and debugger-hidden
 * flag, where null means unknown.
 */
using Debugger.Common.ManagedSymbols;
using JetBrains.Annotations;
using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging.Backend.CallStacks.Async
{
  public class AsyncMethodInfo
  {
    public AsyncMethodInfo(
      [CanBeNull] IManagedSequencePoint sequencePointAtAwait,
      string fullModuleName,
      [NotNull] MethodSignaturePresentations presentations,
      uint? methodToken,
      System.Guid? mvid,
      bool? isDebuggerHidden)
    {
      SequencePointAtAwait = sequencePointAtAwait;
      FullModuleName = fullModuleName;
      Presentations = presentations;
      IsDebuggerHidden = isDebuggerHidden;
      MethodToken = methodToken;
      Mvid = mvid;
    }

    [CanBeNull]
    public IManagedSequencePoint SequencePointAtAwait { get; }

    public string FullModuleName { get; }

    [NotNull]
    public MethodSignaturePresentations Presentations { get; }

    /// <summary>
    /// Always the Enhanced entry of Presentations.
    /// </summary>
    [NotNull]
    public MethodSignaturePresentation Presentation => Presentations.Enhanced;

    public bool? IsDebuggerHidden { get; }
    public uint? MethodToken { get; }
    public System.Guid? Mvid { get; }
  }
}
