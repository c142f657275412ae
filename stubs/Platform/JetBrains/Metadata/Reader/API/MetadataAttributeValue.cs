// Stand-in for the vendor platform's metadata reader: one value of a custom attribute: a
// primitive, a string, an IMetadataType for a typeof argument, or an array of values.
namespace JetBrains.Metadata.Reader.API
{
  public sealed class MetadataAttributeValue
  {
    public MetadataAttributeValue(IMetadataType type, object value)
    {
      Type = type;
      Value = value;
    }

    public IMetadataType Type { get; }

    public object Value { get; }

    public override string ToString() => Value?.ToString() ?? "null";
  }
}
