using System;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Reader.Impl;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues.Interfaces;

namespace Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues
{
  /// <summary>A one-dimensional, zero-based array (T[]) the interpreted code made; its elements start as the element type's default.</summary>
  public class SZArrayStackValue : IInterpreterStackValue
  {
    private readonly IInterpreterStackValue[] myElements;

    public SZArrayStackValue([NotNull] IMetadataType elementType, uint length)
    {
      ElementType = elementType;
      Type = new MetadataArrayType(elementType, 1, true);
      myElements = new IInterpreterStackValue[length];
      for (var i = 0; i < myElements.Length; i++)
        myElements[i] = elementType.CreateDefaultValue();
    }

    /// <summary>For an array whose elements live elsewhere (in the debuggee); see <see cref="RealSZArrayBase"/>.</summary>
    protected SZArrayStackValue([NotNull] IMetadataType elementType)
    {
      ElementType = elementType;
      Type = new MetadataArrayType(elementType, 1, true);
      myElements = Array.Empty<IInterpreterStackValue>();
    }

    [NotNull] public IMetadataType ElementType { get; }

    public IMetadataType Type { get; }

    public virtual uint Length => (uint)myElements.Length;

    [NotNull]
    public virtual IInterpreterStackValue GetElementValue(int index) => myElements[CheckIndex(index)];

    public virtual void SetElementValue(int index, [NotNull] IInterpreterStackValue value) => myElements[CheckIndex(index)] = value;

    /// <summary>The elements, which must be primitives, as an array of the debugger's runtime of the element type's primitive type.</summary>
    [NotNull]
    public Array ToPrimitiveArray()
    {
      var primitiveType = ElementType.ToElementType().ToPrimitiveType() ?? throw new InvalidOperationException($"{ElementType.FullName} is not a primitive type");
      var result = Array.CreateInstance(primitiveType, Length);
      for (var i = 0; i < Length; i++)
        result.SetValue(Convert.ChangeType(((PrimitiveStackValue)GetElementValue(i)).Value, primitiveType), i);
      return result;
    }

    /// <summary>Arrays are objects: equal only to themselves.</summary>
    public bool IsEquals(IInterpreterStackValue other) => ReferenceEquals(this, other);

    protected int CheckIndex(int index) =>
      index >= 0 && index < Length ? index : throw new IndexOutOfRangeException($"Index {index} is outside the array of length {Length}");

    public override string ToString() => $"{ElementType.FullName}[{Length}]";
  }

  /// <summary>An array that lives in the debuggee: its elements are read and written through the interpreter's context.</summary>
  public abstract class RealSZArrayBase : SZArrayStackValue
  {
    protected RealSZArrayBase([NotNull] IMetadataType elementType) : base(elementType)
    {
    }
  }
}
