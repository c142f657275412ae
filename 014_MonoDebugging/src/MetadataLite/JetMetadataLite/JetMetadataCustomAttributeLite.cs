/*
 * Wraps a reader custom attribute as a lite attribute and converts its values anew on every
 * access. Both constructor and named argument values go through ToLite, which turns reader types
 * into lite types.
 */
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.MetadataLite.JetMetadataLite
{
  public sealed class JetMetadataCustomAttributeLite : IMetadataCustomAttributeLite
  {
    public JetMetadataCustomAttributeLite([NotNull] IMetadataCustomAttribute attribute) => Attribute = attribute;

    [NotNull] public IMetadataCustomAttribute Attribute { get; }

    public string TypeFullName => Attribute.TypeFullName;

    public IMetadataMethodLite UsedConstructor => Attribute.UsedConstructor?.ToLite();

    public MetadataAttributeValueLite[] ConstructorArguments => Attribute.ConstructorArguments.Select(ToLite).ToArray();

    public MetadataAttributeNamedArgumentLite[] NamedArguments =>
      Attribute.NamedArguments.Select(x => new MetadataAttributeNamedArgumentLite(x.MemberName, ToLite(x.Value))).ToArray();

    /// <summary>
    /// Type-valued arguments become lite types, and array arguments are converted element by
    /// element, recursing into nested arrays. Every other value, such as a number or a string,
    /// passes through unchanged. A value with no type keeps a null type.
    /// </summary>
    private static MetadataAttributeValueLite ToLite(MetadataAttributeValue value) =>
      new(value.Type == null ? null : new JetMetadataTypeLite(value.Type), value.Value switch
      {
        IMetadataType type => new JetMetadataTypeLite(type),
        MetadataAttributeValue[] array => array.Select(ToLite).ToArray(),
        var other => other
      });
  }
}
