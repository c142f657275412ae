/*
 * This resolver returns types unchanged and turns a type parameter into a plain reference to that
 * same parameter.
 */
using JetBrains.Metadata.Reader.API;

namespace Mono.Debugging.Win32.CallStacks.Presenting.Managed.TypeResolvers;

internal class DummyTypeResolver : ITypeResolver
{
  public IMetadataType Resolve(IMetadataType type)
    => type;

  public IMetadataType Resolve(IMetadataTypeParameter typeParameter)
    => MetadataTypeFactory.CreateTypeParameterReferenceType(typeParameter, null, false);
}
