using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;
using TypeSystem;

namespace Mono.Debugging.Backend.Values.ValueRoles
{
  /// <summary>
  /// The role of a runtime's array: a runtime supplies its shape, its element type and the reading
  /// and writing of an element; each element is offered as a reference named by its indices, and
  /// the array as an object (its Length, its methods).
  /// </summary>
  public abstract class ArrayValueRoleBase<TValue> : IArrayValueRole<TValue>, IMutableToObjectValueRole<TValue>
    where TValue : class
  {
    protected ArrayValueRoleBase([NotNull] IValueReference<TValue> valueReference, [NotNull] IReifiedType reifiedType,
      [NotNull] IValueServicesFacade<TValue> valueServicesFacade, [NotNull] IValueFetchOptions creationOptions)
    {
      ValueReference = valueReference;
      ReifiedType = reifiedType;
      ValueServicesFacade = valueServicesFacade;
      CreationOptions = creationOptions;
    }

    public IValueReference<TValue> ValueReference { get; }
    IValueReference IValueRole.ValueReference => ValueReference;
    public IReifiedType ReifiedType { get; }
    [NotNull] protected IValueServicesFacade<TValue> ValueServicesFacade { get; }

    /// <summary>The options the role was made with; the array is read with them.</summary>
    [NotNull] public IValueFetchOptions CreationOptions { get; }

    public abstract int Rank { get; }
    public abstract int[] Dimensions { get; }
    public abstract int[] BaseIndices { get; }
    public abstract IMetadataTypeLite ElementType { get; }

    public abstract TValue GetElement(params int[] indices);

    public abstract void SetElement(TValue newElementValue, params int[] indices);

    public IValueReference<TValue> GetElementReference(params int[] indices) => new ElementValueReference(this, indices);

    public IEnumerable<IValueReference<TValue>> GetElementReferences()
    {
      var dimensions = Dimensions;
      var baseIndices = BaseIndices;
      if (dimensions.Any(length => length == 0))
        yield break;
      // The last index runs fastest, as the elements lie in memory.
      var indices = (int[])baseIndices.Clone();
      while (true)
      {
        yield return GetElementReference((int[])indices.Clone());
        var dimension = indices.Length - 1;
        while (dimension >= 0 && ++indices[dimension] == baseIndices[dimension] + dimensions[dimension])
        {
          indices[dimension] = baseIndices[dimension];
          dimension--;
        }
        if (dimension < 0)
          yield break;
      }
    }

    public IObjectValueRole<TValue> ToObject() =>
      ValueServicesFacade.RoleFactory.CreateObjectRole(ValueReference, (IReifiedType<TValue>)ReifiedType, CreationOptions, false);

    /// <summary>One element of the array, read and written through the role.</summary>
    private sealed class ElementValueReference : IValueReference<TValue>
    {
      private readonly ArrayValueRoleBase<TValue> myArray;
      private readonly int[] myIndices;

      public ElementValueReference(ArrayValueRoleBase<TValue> array, int[] indices)
      {
        myArray = array;
        myIndices = indices;
      }

      public IDebuggerHierarchyObject Parent => myArray.ValueReference;
      public IMetadataTypeLite DeclaredType => myArray.ElementType;
      public string DefaultName => $"[{string.Join(", ", myIndices)}]";
      public ValueOriginKind OriginKind => ValueOriginKind.ArrayElement;
      public ValueFlags DefaultFlags => ValueFlags.None;
      public IStackFrame OriginatingFrame => myArray.ValueReference.OriginatingFrame;
      public bool IsWriteable => true;
      public IValueRole GetPrimaryRole(IValueFetchOptions options) => myArray.ValueServicesFacade.RoleFactory.GetPrimaryRole(this, options);
      public TValue GetValue(IValueFetchOptions options) => myArray.GetElement(myIndices);
      public void SetValue(TValue value, IValueFetchOptions options) => myArray.SetElement(value, myIndices);
    }
  }
}
