/*
 * Keeps the elements of a multi-dimensional array in one flat array in row-major order. The
 * constructor copies the lengths, sizes the flat store to their product and fills every slot from
 * the element type. GetElement and SetElement both go through FlatIndex, which checks the index
 * count and each index before mapping them to a slot. Two instances are equal only when they are
 * the same object.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Reader.Impl;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues.Interfaces;

namespace Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues
{
  /// <summary>A multi-dimensional, zero-based array (T[,], ...) the interpreted code made.</summary>
  public sealed class MultiDimArray : IInterpreterStackValue
  {
    private readonly int[] myLengths;
    private readonly IInterpreterStackValue[] myElements;

    public MultiDimArray([NotNull] IMetadataType elementType, [NotNull] int[] lengths)
    {
      ElementType = elementType;
      // Copying keeps the shape fixed even if the caller later changes its array.
      myLengths = lengths.ToArray();
      Type = new MetadataArrayType(elementType, (uint)lengths.Length, false);
      // The product of all lengths, seeded with 1: lengths [2, 3] give 6 slots, and any zero
      // length gives an empty store.
      myElements = new IInterpreterStackValue[lengths.Aggregate(1, (product, length) => product * length)];
      // Each slot gets the result of its own CreateDefaultValue call.
      for (var i = 0; i < myElements.Length; i++)
        myElements[i] = elementType.CreateDefaultValue();
    }

    [NotNull] public IMetadataType ElementType { get; }

    public IMetadataType Type { get; }

    public int Rank => myLengths.Length;

    public int GetLength(int dimension) => myLengths[dimension];

    [NotNull] public IInterpreterStackValue GetElement([NotNull] int[] indices) => myElements[FlatIndex(indices)];

    public void SetElement([NotNull] int[] indices, [NotNull] IInterpreterStackValue value) => myElements[FlatIndex(indices)] = value;

    public bool IsEquals(IInterpreterStackValue other) => ReferenceEquals(this, other);

    /// <summary>Row-major position: for lengths [2, 3], the indices [1, 2] are element 5.</summary>
    private int FlatIndex(int[] indices)
    {
      if (indices.Length != Rank)
        throw new ArgumentException($"Expected {Rank} indices, got {indices.Length}");
      var flat = 0;
      for (var dimension = 0; dimension < Rank; dimension++)
      {
        // Each dimension is checked on its own because a wrong tuple can still flatten in range:
        // for lengths [2, 3], the tuple [0, 4] would reach slot 4, which is [1, 1].
        if (indices[dimension] < 0 || indices[dimension] >= myLengths[dimension])
          throw new IndexOutOfRangeException($"Index {indices[dimension]} is outside dimension {dimension} of length {myLengths[dimension]}");
        // Horner-style folding: for [1, 2] over [2, 3], flat goes 0·2+1 = 1, then 1·3+2 = 5.
        flat = flat * myLengths[dimension] + indices[dimension];
      }

      return flat;
    }

    /// <summary>
    /// For example, lengths [2, 3] print as the element's full name followed by "[2,3]".
    /// </summary>
    public override string ToString() => $"{ElementType.FullName}[{string.Join(",", myLengths)}]";
  }
}
