// Stand-in for the vendor platform's raw metadata access: a type's name as metadata records it.
namespace JetBrains.Metadata.Access
{
  public sealed record MetadataTypeName(string NamespaceName, string ShortName)
  {
    /// <summary>Namespace and name, nested types joined with "+".</summary>
    public string FullName => NamespaceName.Length > 0 ? NamespaceName + "." + ShortName : ShortName;

    public override string ToString() => FullName;
  }
}
