namespace Mono.Debugging.MetadataLite.API
{
  /// <summary>
  /// One argument of a custom attribute: a primitive, a string, an <see cref="IMetadataTypeLite"/>
  /// for typeof, or an array of values.
  /// </summary>
  public record MetadataAttributeValueLite(IMetadataTypeLite Type, object Value);

  public record MetadataAttributeNamedArgumentLite(string MemberName, MetadataAttributeValueLite Value);
}
