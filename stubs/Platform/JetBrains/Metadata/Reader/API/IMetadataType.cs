// Stand-in for the vendor platform's metadata reader: a type as a signature names it.
namespace JetBrains.Metadata.Reader.API
{
  public interface IMetadataType
  {
    /// <summary>Namespace-qualified name, nested types joined with "+", arguments in brackets.</summary>
    string FullName { get; }

    /// <summary>The name as C# shows it, with aliases for the built-in types.</summary>
    string PresentableName { get; }

    /// <summary>Whether the type's definition was found in an assembly (a type that is not a class type always is).</summary>
    bool IsResolved => this is not IMetadataClassType classType || classType.Type.IsResolved;
  }
}
