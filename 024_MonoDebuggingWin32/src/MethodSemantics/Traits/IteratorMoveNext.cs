/*
 * Marks a method as the MoveNext of an iterator state machine. Its kickoff can be found from
 * metadata when MoveNextTraitBase finds nothing in symbols. A session-registered creator builds
 * the trait only for recognised iterator MoveNext methods.
 */
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Autofac;
using Mono.Debugging.Win32.MethodSemantics.Factories;
using Mono.Debugging.Win32.Utils;

namespace Mono.Debugging.Win32.MethodSemantics.Traits;

internal sealed class IteratorMoveNext : MoveNextTraitBase
{
  public IteratorMoveNext([NotNull] CorDebuggerSession session, [NotNull] IMetadataMethod method) : base(session, method)
  {
  }

  public override IMetadataMethod TryGetKickoffFromMetadata()
  {
    return StateMachineSemanticsUtil.FindIteratorKickoff(Method);
  }

  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  private sealed class TraitCreator : CorMethodTraitCreator<IteratorMoveNext>
  {
    public TraitCreator(CorDebuggerSession session) : base(session)
    {
    }

    protected override IteratorMoveNext TryCreateTrait(IMetadataMethod method)
    {
      // Any other method gets no trait.
      if (!StateMachineSemanticsUtil.IsIteratorMoveNext(method))
      {
        return null;
      }

      return new IteratorMoveNext(Session, method);
    }
  }
}
