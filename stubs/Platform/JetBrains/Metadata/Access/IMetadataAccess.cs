// Stand-in for the vendor platform's raw metadata access: an assembly's tables read by token,
// without building the reader's type and member objects. Disposing an access ends the caller's use
// of it.
using System;
using System.Collections.Generic;
using JetBrains.Metadata.Reader.API;

namespace JetBrains.Metadata.Access
{
  public interface IMetadataAccess : IDisposable
  {
    /// <summary>Gives the accesses of other assemblies.</summary>
    IMetadataProvider MetadataProvider { get; }

    /// <summary>The assembly definition (the manifest) of the metadata.</summary>
    MetadataAssemblyInfo GetAssemblyInfo();

    /// <summary>The types of the custom attributes applied to the entity, in the order <see cref="GetCustomAttributes"/> gives them.</summary>
    IReadOnlyList<MetadataTypeName> GetCustomAttributesTypeNames(MetadataToken ownerToken);

    /// <summary>The property definitions of the type definition.</summary>
    IEnumerable<MetadataToken> GetProperties(MetadataToken typeToken);

    /// <summary>The custom attributes applied to the entity.</summary>
    IEnumerable<MetadataToken> GetCustomAttributes(MetadataToken ownerToken);

    /// <summary>The type of the custom attribute (the type of its constructor).</summary>
    MetadataTypeName GetCustomAttributeTypeName(MetadataToken attributeToken);

    /// <summary>The properties of the method definition (its declaring type).</summary>
    MethodProperties GetMethodProperties(MetadataToken methodToken);

    /// <summary>The type definition that the nested type definition is declared in; a nil token for a type that is not nested.</summary>
    MetadataToken GetEnclosingType(MetadataToken typeToken);
  }
}
