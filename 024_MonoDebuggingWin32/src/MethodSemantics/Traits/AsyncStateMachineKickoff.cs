/*
 * Models the kickoff method of an ordinary async method, the one that starts the state machine, as
 * a method trait. The nested creator is registered per debugger session and accepts only methods
 * that StateMachineSemanticsUtil classifies as async state machine kickoffs. The trait resolves
 * the state machine's MoveNext from metadata and may return null when none is found.
 */
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Autofac;
using Mono.Debugging.Win32.Utils;

namespace Mono.Debugging.Win32.MethodSemantics.Traits
{
    internal sealed class AsyncStateMachineKickoff : KickoffTraitBase
    {
        public AsyncStateMachineKickoff([NotNull] CorDebuggerSession session, [NotNull] IMetadataMethod method) : base(
            session, method)
        {
        }

        [CanBeNull]
        protected override IMetadataMethod ResolveMoveNextFromMetadata() =>
            StateMachineSemanticsUtil.FindAsyncStateMachineMoveNext(Method);

        [DebuggerSessionComponent(typeof(CorDebuggerType))]
        private sealed class Creator : CorMethodTraitCreator<AsyncStateMachineKickoff>
        {
            public Creator(CorDebuggerSession session) : base(session)
            {
            }

            protected override AsyncStateMachineKickoff TryCreateTrait(IMetadataMethod method)
            {
                // Methods that fail this check get no trait, and the factory sees null.
                if (!StateMachineSemanticsUtil.IsAsyncStateMachineKickoff(method))
                    return null;

                return new AsyncStateMachineKickoff(Session, method);
            }
        }
    }
}
