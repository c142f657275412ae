// Stand-in for the vendor platform's metadata reader: a field together with the type it is read
// on (a generic instance of its declaring type, for one).
namespace JetBrains.Metadata.Reader.API
{
  public sealed class FieldSpecification
  {
    public FieldSpecification(IMetadataField field, IMetadataClassType ownerType)
    {
      Field = field;
      OwnerType = ownerType ?? field.DeclaringType.ToClassType();
    }

    public IMetadataField Field { get; }

    public IMetadataClassType OwnerType { get; }

    public override string ToString() => OwnerType.FullName + "::" + Field.Name;
  }
}
