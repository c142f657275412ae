// Stand-in for the vendor platform's PartCatalogAttributeArgument: a value written in an attribute.
namespace JetBrains.Application.Catalogs
{
  public readonly struct PartCatalogAttributeArgument
  {
    private readonly object myValue;

    public PartCatalogAttributeArgument(object value) { myValue = value; }

    public bool GetIsNullValue() => myValue == null;

    public StringSource GetStringValue() => new StringSource((string)myValue);
  }
}
