/*
 * Adapts the virtual machine's field, property, parameter, assembly and custom attribute mirrors
 * to the metadata-lite interfaces. Each wrapper holds only its mirror and computes every property
 * when it is read. Related mirrors are converted through the ToLite extensions, so each read of a
 * type, attribute list or accessor builds new wrapper objects and asks the mirror again; nothing
 * is cached.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using Mono.Debugger.Soft;

namespace Mono.Debugging.Soft.MetadataLite.SoftMetadataLite
{
  /// <summary>A field of the virtual machine, read through its mirror.</summary>
  public sealed class SoftMetadataFieldLite : IMetadataFieldLite
  {
    public SoftMetadataFieldLite([NotNull] FieldInfoMirror field) => Mirror = field;

    [NotNull] public FieldInfoMirror Mirror { get; }

    public string Name => Mirror.Name;

    /// <summary>
    /// A new wrapper of the declaring type is made on each read.
    /// </summary>
    public IMetadataTypeLite OwnerType => Mirror.DeclaringType.ToLite();

    public bool IsStatic => Mirror.IsStatic;

    /// <summary>
    /// Only attributes declared on the field itself are returned, because inherit is false; a new
    /// array is built on each read.
    /// </summary>
    public IMetadataCustomAttributeLite[] CustomAttributes =>
      Mirror.GetCustomAttributes(false).Select(x => (IMetadataCustomAttributeLite)new SoftMetadataCustomAttributeLite(x)).ToArray();

    public IMetadataTypeLite Type => Mirror.FieldType.ToLite();

    public bool IsLiteral => Mirror.IsLiteral;

    /// <summary>A constant's value is read from the type (the runtime answers it without a thread).</summary>
    public object ConstantValue => Mirror.IsLiteral && Mirror.DeclaringType.GetValue(Mirror) is PrimitiveValue value ? value.Value : null;

    /// <summary>
    /// Zero when the mirror carries no metadata definition.
    /// </summary>
    public uint MetadataToken => Mirror.Metadata?.MetadataToken.ToUInt32() ?? 0;

    public bool IsPublic => Mirror.IsPublic;
  }

  /// <summary>A property of the virtual machine, read through its mirror.</summary>
  public sealed class SoftMetadataPropertyLite : IMetadataPropertyLite
  {
    public SoftMetadataPropertyLite([NotNull] PropertyInfoMirror property) => Mirror = property;

    [NotNull] public PropertyInfoMirror Mirror { get; }

    public string Name => Mirror.Name;

    public IMetadataTypeLite OwnerType => Mirror.DeclaringType.ToLite();

    /// <summary>
    /// Taken from the getter or, lacking one, the setter, with non-public accessors included; false
    /// when the property has neither.
    /// </summary>
    public bool IsStatic => (Mirror.GetGetMethod(true) ?? Mirror.GetSetMethod(true))?.IsStatic == true;

    public IMetadataCustomAttributeLite[] CustomAttributes =>
      Mirror.GetCustomAttributes(false).Select(x => (IMetadataCustomAttributeLite)new SoftMetadataCustomAttributeLite(x)).ToArray();

    public IMetadataTypeLite Type => Mirror.PropertyType.ToLite();

    /// <summary>
    /// Null when the property has no getter, since ToLite maps null to null; the same holds for
    /// Setter.
    /// </summary>
    public IMetadataMethodLite Getter => Mirror.GetGetMethod(true).ToLite();

    public IMetadataMethodLite Setter => Mirror.GetSetMethod(true).ToLite();

    public uint MetadataToken => Mirror.Metadata?.MetadataToken.ToUInt32() ?? 0;
  }

  /// <summary>A parameter of a method of the virtual machine.</summary>
  public sealed class SoftMetadataParameterLite : IMetadataParameterLite
  {
    private readonly ParameterInfoMirror myParameter;

    public SoftMetadataParameterLite([NotNull] ParameterInfoMirror parameter) => myParameter = parameter;

    /// <summary>
    /// An unnamed parameter gives an empty name, not null.
    /// </summary>
    public string Name => myParameter.Name ?? string.Empty;

    public IMetadataTypeLite Type => myParameter.ParameterType.ToLite();
  }

  /// <summary>An assembly loaded into the virtual machine.</summary>
  public sealed class SoftMetadataAssemblyLite : IMetadataAssemblyLite
  {
    private readonly AssemblyMirror myAssembly;

    public SoftMetadataAssemblyLite([NotNull] AssemblyMirror assembly) => myAssembly = assembly;

    /// <summary>
    /// GetName is asked again on every read of Name and FullName.
    /// </summary>
    public string Name => myAssembly.GetName().Name;

    public string FullName => myAssembly.GetName().FullName;

    public Guid? Mvid => myAssembly.ManifestModule.ModuleVersionId;
  }

  /// <summary>A custom attribute as the virtual machine reports it; typeof arguments come as types.</summary>
  public sealed class SoftMetadataCustomAttributeLite : IMetadataCustomAttributeLite
  {
    private readonly CustomAttributeDataMirror myAttribute;

    public SoftMetadataCustomAttributeLite([NotNull] CustomAttributeDataMirror attribute) => myAttribute = attribute;

    /// <summary>
    /// The attribute's type is the type that declares its constructor.
    /// </summary>
    public string TypeFullName => myAttribute.Constructor.DeclaringType.FullName;

    public IMetadataMethodLite UsedConstructor => myAttribute.Constructor.ToLite();

    /// <summary>
    /// Each argument goes through the private ToLite below, which turns typeof arguments into type
    /// wrappers.
    /// </summary>
    public MetadataAttributeValueLite[] ConstructorArguments => myAttribute.ConstructorArguments.Select(ToLite).ToArray();

    /// <summary>
    /// A named argument is named by its property or else its field; its value is converted the same
    /// way as constructor arguments.
    /// </summary>
    public MetadataAttributeNamedArgumentLite[] NamedArguments =>
      myAttribute.NamedArguments.Select(x => new MetadataAttributeNamedArgumentLite(x.Property?.Name ?? x.Field?.Name, ToLite(x.TypedValue))).ToArray();

    /// <summary>The argument's type is a type of the core library (a primitive, string, Type or an array of them).</summary>
    private MetadataAttributeValueLite ToLite(CustomAttributeTypedArgumentMirror argument) =>
      new(myAttribute.Constructor.DeclaringType.Assembly.Domain.Corlib.GetType(argument.ArgumentType.FullName, false, false).ToLite(), argument.Value switch
      {
        TypeMirror type => type.ToLite(),
        PrimitiveValue primitive => primitive.Value,
        StringMirror text => text.Value,
        var value => value
      });
  }
}
