using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;

namespace Mono.Debugging.Win32.MethodSemantics.Traits
{
    /// <summary>
    /// Creates the traits of one type (<see cref="TraitType"/>) for the methods that have it; the
    /// trait factory finds its creators among the session's components.
    /// </summary>
    public interface ICorMethodTraitCreator
    {
        [NotNull]
        System.Type TraitType { get; }

        /// <summary>The trait of the method; null when the method does not have it.</summary>
        [CanBeNull]
        CorMethodTrait TryCreate([NotNull] IMetadataMethod method);
    }
}
