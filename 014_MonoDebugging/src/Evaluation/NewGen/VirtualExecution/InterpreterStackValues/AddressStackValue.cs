using System;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues.Interfaces;

namespace Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues
{
  /// <summary>
  /// A managed pointer (ref T) to a location the interpreter holds (a local, an argument, a field, an
  /// array element), or a native-sized integer (nint, nuint) that the interpreter keeps as an
  /// address without memory behind it.
  /// </summary>
  public sealed class AddressStackValue : IInterpreterStackValue
  {
    private readonly Func<IInterpreterStackValue> myRead;
    private readonly Action<IInterpreterStackValue> myWrite;
    private readonly object myLocation;

    /// <param name="type">The pointer's type (a by-ref type).</param>
    /// <param name="location">The object that holds the location (a frame's slots, an array, an object), telling two pointers to one location apart from others.</param>
    /// <param name="key">Which location of the holder.</param>
    /// <param name="read">Reads the location.</param>
    /// <param name="write">Writes the location.</param>
    public AddressStackValue([NotNull] IMetadataType type, [NotNull] object location, [CanBeNull] object key,
      [NotNull] Func<IInterpreterStackValue> read, [NotNull] Action<IInterpreterStackValue> write)
    {
      Type = type;
      myLocation = location;
      Key = key;
      myRead = read;
      myWrite = write;
    }

    private AddressStackValue(IMetadataType type, ulong numericValue)
    {
      Type = type;
      NumericValue = numericValue;
    }

    public IMetadataType Type { get; }

    /// <summary>The number a native-sized integer holds; null for a pointer to a location.</summary>
    public ulong? NumericValue { get; }

    [CanBeNull] private object Key { get; }

    /// <summary>A native-sized integer (of the given type, nint or nuint) with the value, sized as the debuggee's pointers are.</summary>
    [NotNull]
    public static AddressStackValue CreateValueWithAddress([NotNull] IMetadataType type, [NotNull] IInterpreterContext context, ulong value) =>
      new(type, context.PointerSize == 4 ? (uint)value : value);

    /// <summary>The value at the location, read as the data type.</summary>
    [NotNull]
    public IInterpreterStackValue Dereference([CanBeNull] IMetadataType dataType) =>
      myRead != null ? myRead() : throw new InvalidOperationException("A native integer is not an address the interpreter can read");

    /// <summary>The value-type instance a method's <c>this</c> pointer points to.</summary>
    [NotNull]
    public IInterpreterStackValue DereferenceThisOfStruct([NotNull] MethodInstantiation method) => Dereference(method.MethodSpecification.OwnerType);

    /// <summary>Writes the value to the location (as <c>stind</c> or <c>stobj</c> do).</summary>
    public void SetByRef([NotNull] IInterpreterStackValue value)
    {
      if (myWrite == null)
        throw new InvalidOperationException("A native integer is not an address the interpreter can write");
      myWrite(value);
    }

    public bool IsEquals(IInterpreterStackValue other) =>
      other is AddressStackValue address &&
      (NumericValue != null ? NumericValue == address.NumericValue : ReferenceEquals(myLocation, address.myLocation) && Equals(Key, address.Key));

    public override string ToString() => NumericValue?.ToString() ?? "&" + Key;
  }

  /// <summary>A <c>ByReference&lt;T&gt;</c> instance: the struct that wraps a managed pointer (as Span does).</summary>
  public sealed class ByRefObjectStackValue : IInterpreterStackValue
  {
    public ByRefObjectStackValue([NotNull] IMetadataType type, [NotNull] AddressStackValue ptr)
    {
      Type = type;
      Ptr = ptr;
    }

    public IMetadataType Type { get; }

    [NotNull] public AddressStackValue Ptr { get; }

    public bool IsEquals(IInterpreterStackValue other) => other is ByRefObjectStackValue byRef && Ptr.IsEquals(byRef.Ptr);
  }
}
