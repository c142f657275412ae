/*
 * Models the MoveNext method of an ordinary async state machine as a method trait. The nested
 * creator is registered per debugger session and builds it only for methods that
 * StateMachineSemanticsUtil classifies as async state machine MoveNext methods. The trait resolves
 * the originating kickoff method from metadata, which pairs it with AsyncStateMachineKickoff.
 */
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Autofac;
using Mono.Debugging.Win32.Utils;

namespace Mono.Debugging.Win32.MethodSemantics.Traits
{
    internal sealed class AsyncStateMachineMoveNext : AsyncMoveNextTraitBase
    {
        public AsyncStateMachineMoveNext([NotNull] CorDebuggerSession session, [NotNull] IMetadataMethod method) :
            base(session, method)
        {
        }

        public override IMetadataMethod TryGetKickoffFromMetadata() =>
            StateMachineSemanticsUtil.FindAsyncStateMachineKickOff(Method);

        [DebuggerSessionComponent(typeof(CorDebuggerType))]
        private sealed class TraitCreator : CorMethodTraitCreator<AsyncStateMachineMoveNext>
        {
            public TraitCreator(CorDebuggerSession session) : base(session)
            {
            }

            protected override AsyncStateMachineMoveNext TryCreateTrait(IMetadataMethod method)
            {
                // Returning null here makes CorMethodTraitFactory.TryGetTrait return false for
                // this trait type.
                if (!StateMachineSemanticsUtil.IsAsyncStateMachineMoveNext(method))
                    return null;

                return new AsyncStateMachineMoveNext(Session, method);
            }
        }
    }
}
