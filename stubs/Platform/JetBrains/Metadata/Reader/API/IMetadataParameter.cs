// Stand-in for the vendor platform's metadata reader: a parameter of a method.
namespace JetBrains.Metadata.Reader.API
{
  public interface IMetadataParameter
  {
    string Name { get; }

    IMetadataType Type { get; }

    IMetadataMethod DeclaringMethod { get; }

    /// <summary>Whether a call may leave it out (marked optional).</summary>
    bool IsOptional { get; }

    /// <summary>Whether it takes the call's remaining arguments as an array (a params parameter).</summary>
    bool IsParamArray { get; }

    /// <summary>Whether the metadata holds a value for it when a call leaves it out.</summary>
    bool HasDefaultValue { get; }

    /// <summary>That value (null for a null constant or none).</summary>
    object GetDefaultValue();
  }
}
