// Stand-in for the vendor platform's raw metadata access: an assembly's tables read by token,
// without building the reader's type and member objects.
using System.Collections.Generic;
using JetBrains.Metadata.Reader.API;

namespace JetBrains.Metadata.Access
{
  public interface IMetadataAccess
  {
    /// <summary>The property definitions of the type definition.</summary>
    IEnumerable<MetadataToken> GetProperties(MetadataToken typeToken);

    /// <summary>The custom attributes applied to the entity.</summary>
    IEnumerable<MetadataToken> GetCustomAttributes(MetadataToken ownerToken);

    /// <summary>The type of the custom attribute (the type of its constructor).</summary>
    MetadataTypeName GetCustomAttributeTypeName(MetadataToken attributeToken);
  }
}
