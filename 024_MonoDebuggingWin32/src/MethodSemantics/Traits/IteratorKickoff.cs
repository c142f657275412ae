/*
 * Marks a method as the kickoff of an iterator state machine and finds its MoveNext method from
 * metadata on demand, through the lazy lookup in KickoffTraitBase. A session-registered creator
 * attaches the trait only to methods the state-machine utility recognises as iterator kickoffs.
 */
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Diagnostics;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Autofac;
using Mono.Debugging.Win32.MethodSemantics.Factories;
using Mono.Debugging.Win32.Utils;

namespace Mono.Debugging.Win32.MethodSemantics.Traits;

internal sealed class IteratorKickoff : KickoffTraitBase
{
  public IteratorKickoff([NotNull] CorDebuggerSession session, [NotNull] IMetadataMethod method) : base(session, method)
  {
  }

  protected override IMetadataMethod ResolveMoveNextFromMetadata()
  {
    return StateMachineSemanticsUtil.FindIteratorMoveNext(Method);
  }

  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  private sealed class TraitCreator : CorMethodTraitCreator<IteratorKickoff>
  {
    public TraitCreator(CorDebuggerSession session) : base(session)
    {
    }

    protected override IteratorKickoff TryCreateTrait(IMetadataMethod method)
    {
      // Returns null for any other method, so no trait is produced.
      if (!StateMachineSemanticsUtil.IsIteratorKickoff(method))
      {
        return null;
      }

      return new IteratorKickoff(Session, method);
    }
  }
}
