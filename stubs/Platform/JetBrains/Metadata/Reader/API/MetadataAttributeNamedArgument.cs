// Stand-in for the vendor platform's metadata reader: a named field or property value of a custom
// attribute.
namespace JetBrains.Metadata.Reader.API
{
  public sealed class MetadataAttributeNamedArgument
  {
    public MetadataAttributeNamedArgument(string memberName, bool isField, MetadataAttributeValue value)
    {
      MemberName = memberName;
      IsField = isField;
      Value = value;
    }

    public string MemberName { get; }
    public bool IsField { get; }
    public MetadataAttributeValue Value { get; }
  }
}
