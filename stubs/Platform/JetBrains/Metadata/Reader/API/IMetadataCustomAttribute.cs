// Stand-in for the vendor platform's metadata reader: a custom attribute applied to an entity.
using JetBrains.Metadata.Access;
namespace JetBrains.Metadata.Reader.API
{
  public interface IMetadataCustomAttribute
  {
    MetadataToken Token { get; }

    /// <summary>The attribute's constructor; null when its type could not be resolved.</summary>
    IMetadataMethod UsedConstructor { get; }

    /// <summary>Full name of the attribute's type.</summary>
    string TypeFullName { get; }

    MetadataAttributeValue[] ConstructorArguments { get; }

    MetadataAttributeNamedArgument[] NamedArguments { get; }
  }
}
