// Stand-in for the vendor platform's MethodProperties: what the metadata tells of a method definition.
namespace JetBrains.Metadata.Access
{
  public readonly record struct MethodProperties(MetadataToken DeclaringType);
}
