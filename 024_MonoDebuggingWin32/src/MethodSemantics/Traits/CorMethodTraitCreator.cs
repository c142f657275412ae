/*
 * Generic base for trait creators: it exposes the trait type for the factory's lookup and adapts
 * the typed TryCreateTrait to the untyped TryCreate.
 */
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;

namespace Mono.Debugging.Win32.MethodSemantics.Traits
{
    public abstract class CorMethodTraitCreator<TTrait> : ICorMethodTraitCreator
        where TTrait : CorMethodTrait
    {
        protected CorMethodTraitCreator([NotNull] CorDebuggerSession session)
        {
            Session = session;
        }

        
        [NotNull]
        protected CorDebuggerSession Session { get; }

        
        /// <summary>
        /// The factory keys its dictionary on this value, so two creators with the same TTrait make
        /// the factory's constructor throw.
        /// </summary>
        public System.Type TraitType => typeof(TTrait);

        [CanBeNull]
        protected abstract TTrait TryCreateTrait([NotNull] IMetadataMethod method);

        public CorMethodTrait TryCreate(IMetadataMethod method) => TryCreateTrait(method);
    }
}
