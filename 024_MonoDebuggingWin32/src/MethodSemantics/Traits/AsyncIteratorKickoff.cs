/*
 * Models the kickoff method of an async iterator as a method trait. The nested creator is
 * registered as a debugger session component and builds the trait only for methods that
 * StateMachineSemanticsUtil recognizes as async iterator kickoffs. The trait then finds its
 * matching MoveNext method in metadata through the same utility class.
 */
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Autofac;
using Mono.Debugging.Win32.Utils;

namespace Mono.Debugging.Win32.MethodSemantics.Traits
{
    internal sealed class AsyncIteratorKickoff : KickoffTraitBase
    {
        public AsyncIteratorKickoff([NotNull] CorDebuggerSession session, [NotNull] IMetadataMethod method) : base(
            session, method)
        {
        }

        [CanBeNull]
        protected override IMetadataMethod ResolveMoveNextFromMetadata() =>
            StateMachineSemanticsUtil.FindAsyncIteratorMoveNext(Method);

        [DebuggerSessionComponent(typeof(CorDebuggerType))]
        private sealed class TraitCreator : CorMethodTraitCreator<AsyncIteratorKickoff>
        {
            public TraitCreator(CorDebuggerSession session) : base(session)
            {
            }

            protected override AsyncIteratorKickoff TryCreateTrait(IMetadataMethod method)
            {
                // Returning null means this method does not carry the trait, so the factory's
                // TryGetTrait reports false for it.
                if (!StateMachineSemanticsUtil.IsAsyncIteratorKickoff(method))
                    return null;

                return new AsyncIteratorKickoff(Session, method);
            }
        }
    }
}
