// Stand-in for the vendor platform's metadata reader: a class, struct or interface type with its
// generic arguments.
namespace JetBrains.Metadata.Reader.API
{
  public interface IMetadataClassType : IMetadataType
  {
    IMetadataTypeInfo Type { get; }

    /// <summary>Generic arguments, the declaring types' ones first; empty for a non-generic type.</summary>
    IMetadataType[] Arguments { get; }

    /// <summary>The custom modifiers of the type in its signature (none that the stand-in decodes).</summary>
    IMetadataTypeModifier[] TypeModifiers => null;

    /// <summary>Whether a local of the type is pinned.</summary>
    bool Pinned => false;

  }
}
