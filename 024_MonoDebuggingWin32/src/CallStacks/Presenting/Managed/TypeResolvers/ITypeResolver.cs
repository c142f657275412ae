using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;

namespace Mono.Debugging.Win32.CallStacks.Presenting.Managed.TypeResolvers;

/// <summary>Puts the generic arguments a method is known with (from its frame, its state machine) in place of its type parameters.</summary>
public interface ITypeResolver
{
  [NotNull]
  IMetadataType Resolve([NotNull] IMetadataType type);

  [NotNull]
  IMetadataType Resolve([NotNull] IMetadataTypeParameter typeParameter);
}
