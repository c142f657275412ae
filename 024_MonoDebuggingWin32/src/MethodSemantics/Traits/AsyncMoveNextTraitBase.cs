/*
 * Common abstract base for the async state machine and async iterator MoveNext traits. It adds
 * nothing beyond MoveNextTraitBase.
 */
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;

namespace Mono.Debugging.Win32.MethodSemantics.Traits
{
    internal abstract class AsyncMoveNextTraitBase : MoveNextTraitBase
    {
        protected AsyncMoveNextTraitBase([NotNull] CorDebuggerSession session, [NotNull] IMetadataMethod method) : base(
            session, method)
        {
        }
    }
}
