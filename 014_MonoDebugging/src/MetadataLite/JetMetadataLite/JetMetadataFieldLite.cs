/*
 * Presents a reader field as a member of a given lite owner type. The field's type is seen through
 * that owner's generic arguments.
 */
using JetBrains.Metadata.Access;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.MetadataLite.JetMetadataLite
{
  public sealed class JetMetadataFieldLite : IMetadataFieldLite
  {
    private readonly JetMetadataTypeLite myOwner;

    public JetMetadataFieldLite([NotNull] IMetadataField field, [NotNull] JetMetadataTypeLite ownerType)
    {
      Field = field;
      myOwner = ownerType;
    }

    [NotNull] public IMetadataField Field { get; }
    [NotNull] public IMetadataField MetadataField => Field;
    public string Name => Field.Name;
    public IMetadataTypeLite OwnerType => myOwner;
    public bool IsStatic => Field.IsStatic;
    public bool IsLiteral => Field.IsLiteral;
    public object ConstantValue => Field.ConstantValue;
    /// <summary>
    /// The declared type is rewritten with the owner's substitution. For example, a field declared
    /// as T on List&lt;T&gt;, read through List&lt;int&gt;, reports int. A new wrapper is built on
    /// each read.
    /// </summary>
    public IMetadataTypeLite Type => new JetMetadataTypeLite(Field.Type.SubstituteGenericArguments(myOwner.Substitution));
    public uint MetadataToken => Field.Token.Value;
    public bool IsPublic => Field.IsPublic;
    public IMetadataCustomAttributeLite[] CustomAttributes => Field.CustomAttributes.Select(x => x.ToLite()).ToArray();
    public override string ToString() => Name;
  }
}
