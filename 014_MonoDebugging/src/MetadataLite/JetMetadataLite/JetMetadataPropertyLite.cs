/*
 * Presents a reader property as a member of a lite owner type. Its type and accessors are seen
 * through that owner.
 */
using JetBrains.Metadata.Access;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.MetadataLite.JetMetadataLite
{
  public sealed class JetMetadataPropertyLite : IMetadataPropertyLite
  {
    private readonly JetMetadataTypeLite myOwner;

    public JetMetadataPropertyLite([NotNull] IMetadataProperty property, [NotNull] JetMetadataTypeLite ownerType)
    {
      Property = property;
      myOwner = ownerType;
    }

    [NotNull] public IMetadataProperty Property { get; }
    public string Name => Property.Name;
    public IMetadataTypeLite OwnerType => myOwner;
    /// <summary>
    /// The getter decides, or the setter when there is no getter. With neither accessor, the
    /// property counts as an instance property.
    /// </summary>
    public bool IsStatic => (Property.Getter ?? Property.Setter)?.IsStatic == true;
    public IMetadataTypeLite Type => new JetMetadataTypeLite(Property.Type.SubstituteGenericArguments(myOwner.Substitution));
    /// <summary>
    /// Accessors are wrapped with the same owner, so their parameter and return types get the
    /// owner's substitution. They carry no method type arguments.
    /// </summary>
    public IMetadataMethodLite Getter => Property.Getter == null ? null : new JetMetadataMethodLite(Property.Getter, myOwner);
    public IMetadataMethodLite Setter => Property.Setter == null ? null : new JetMetadataMethodLite(Property.Setter, myOwner);
    public uint MetadataToken => Property.Token.Value;
    public IMetadataCustomAttributeLite[] CustomAttributes => Property.CustomAttributes.Select(x => x.ToLite()).ToArray();
    public override string ToString() => Name;
  }
}
