// Stand-in for the vendor platform's metadata reader: a generic parameter of a type or a method.
namespace JetBrains.Metadata.Reader.API
{
  public interface IMetadataTypeParameter
  {
    string Name { get; }

    uint Index { get; }

    /// <summary>The type that declares the parameter, or null for a method's parameter.</summary>
    IMetadataTypeInfo TypeOwner { get; }

    /// <summary>The method that declares the parameter, or null for a type's parameter.</summary>
    IMetadataMethod MethodOwner { get; }

    /// <summary>Its variance and constraints, as the metadata gives them.</summary>
    System.Reflection.GenericParameterAttributes Attributes { get; }
  }
}
