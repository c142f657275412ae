using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues.Interfaces;

namespace Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues
{
  /// <summary>A <c>System.Type</c> object (of the runtime's type class) that stands for a metadata type.</summary>
  public sealed class TypeObjectStackValue : IInterpreterStackValue
  {
    public TypeObjectStackValue([NotNull] IMetadataType metadataTypeValue, [NotNull] IMetadataType runtimeTypeType)
    {
      MetadataTypeValue = metadataTypeValue;
      Type = runtimeTypeType;
    }

    /// <summary>The type the object stands for.</summary>
    [NotNull] public IMetadataType MetadataTypeValue { get; }

    /// <summary>The type of the object itself (System.RuntimeType).</summary>
    public IMetadataType Type { get; }

    /// <summary>The runtime has one type object per type, so type objects of one type are the same object.</summary>
    public bool IsEquals(IInterpreterStackValue other) =>
      other is TypeObjectStackValue typeObject && typeObject.MetadataTypeValue.IsEqualTo(MetadataTypeValue);

    public override string ToString() => "typeof(" + MetadataTypeValue.FullName + ")";
  }
}
