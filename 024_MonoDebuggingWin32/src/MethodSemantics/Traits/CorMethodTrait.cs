/*
 * Base for every method trait. It binds a metadata method to the debugger session it was created
 * in, and both values are fixed at construction and never null.
 */
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;

namespace Mono.Debugging.Win32.MethodSemantics.Traits
{
    public abstract class CorMethodTrait
    {
        protected CorMethodTrait([NotNull] CorDebuggerSession session, [NotNull] IMetadataMethod method)
        {
            Session = session;
            Method = method;
        }

        
        [NotNull]
        public CorDebuggerSession Session { get; }

        
        [NotNull]
        public IMetadataMethod Method { get; }
    }
}
