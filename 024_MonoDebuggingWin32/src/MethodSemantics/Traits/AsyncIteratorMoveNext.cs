/*
 * Models the MoveNext method of an async iterator as a method trait. The nested session-component
 * creator builds it only for methods that StateMachineSemanticsUtil recognizes as async iterator
 * MoveNext methods. The trait maps back to the kickoff method through metadata, which is the
 * reverse of the lookup that AsyncIteratorKickoff does.
 */
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Autofac;
using Mono.Debugging.Win32.Utils;

namespace Mono.Debugging.Win32.MethodSemantics.Traits
{
    internal sealed class AsyncIteratorMoveNext : AsyncMoveNextTraitBase
    {
        public AsyncIteratorMoveNext([NotNull] CorDebuggerSession session, [NotNull] IMetadataMethod method) : base(
            session, method)
        {
        }

        public override IMetadataMethod TryGetKickoffFromMetadata() =>
            StateMachineSemanticsUtil.FindAsyncIteratorKickoff(Method);

        [DebuggerSessionComponent(typeof(CorDebuggerType))]
        private sealed class TraitCreator : CorMethodTraitCreator<AsyncIteratorMoveNext>
        {
            public TraitCreator(CorDebuggerSession session) : base(session)
            {
            }

            protected override AsyncIteratorMoveNext TryCreateTrait(IMetadataMethod method)
            {
                // A null result lets the factory try other creators or report that the method
                // lacks the trait.
                if (!StateMachineSemanticsUtil.IsAsyncIteratorMoveNext(method))
                    return null;

                return new AsyncIteratorMoveNext(Session, method);
            }
        }
    }
}
