// Stand-in for the vendor platform's metadata helpers on type definitions.
using System;
using System.Linq;
using JetBrains.Metadata.Reader.Impl;

namespace JetBrains.Metadata.Reader.API
{
  public static class MetadataTypeInfoEx
  {
    /// <summary>The type as a signature names it; a generic definition gets its own parameters as arguments.</summary>
    public static IMetadataClassType ToClassType(this IMetadataTypeInfo typeInfo) =>
      new MetadataClassType(typeInfo, typeInfo.TypeParameters.Select(x => (IMetadataType)new MetadataTypeParameterReferenceType(x)).ToArray());
  }
}
