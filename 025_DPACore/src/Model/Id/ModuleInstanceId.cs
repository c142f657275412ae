/*
 * Wraps a long as a module-instance id of its own type, so it cannot be swapped with a module id
 * or any other id even though all hold a long. Its comparisons, hash and text use that long, and
 * the nested marshaller stores it as one long and reads it back the same way.
 */
using System;
using JetBrains.Serialization;

namespace DPA.Core.Model.Id
{
  /// <summary>
  /// Identifier of a stored entity, handed out in increasing order by the storage's id generator;
  /// 0 is the empty one.
  /// </summary>
  public readonly struct ModuleInstanceId : IId, IEquatable<ModuleInstanceId>, IComparable<ModuleInstanceId>
  {
    /// <summary>
    /// Value 0, like default(ModuleInstanceId); IsEmpty is true for it.
    /// </summary>
    public static readonly ModuleInstanceId Empty = default;

    public static readonly IUnsafeMarshaller<ModuleInstanceId> UnsafeMarshaller = new Marshaller();

    /// <summary>
    /// Accepts any long; only 0 counts as empty, so negative values are treated as real ids.
    /// </summary>
    public ModuleInstanceId(long value) => Value = value;

    public long Value { get; }

    public bool IsEmpty => Value == 0;

    public bool Equals(ModuleInstanceId other) => Value == other.Value;
    public override bool Equals(object obj) => obj is ModuleInstanceId other && Equals(other);
    public override int GetHashCode() => Value.GetHashCode();
    /// <summary>
    /// Orders by the raw number, so an id of 3 comes before one of 10.
    /// </summary>
    public int CompareTo(ModuleInstanceId other) => Value.CompareTo(other.Value);
    public override string ToString() => Value.ToString();

    public static bool operator ==(ModuleInstanceId left, ModuleInstanceId right) => left.Value == right.Value;
    public static bool operator !=(ModuleInstanceId left, ModuleInstanceId right) => left.Value != right.Value;
    public static bool operator <(ModuleInstanceId left, ModuleInstanceId right) => left.Value < right.Value;
    public static bool operator >(ModuleInstanceId left, ModuleInstanceId right) => left.Value > right.Value;
    public static bool operator <=(ModuleInstanceId left, ModuleInstanceId right) => left.Value <= right.Value;
    public static bool operator >=(ModuleInstanceId left, ModuleInstanceId right) => left.Value >= right.Value;

    private sealed class Marshaller : IUnsafeMarshaller<ModuleInstanceId>
    {
      public void Marshal(UnsafeWriter writer, ModuleInstanceId value) => writer.Write(value.Value);
      /// <summary>
      /// Mirrors Marshal, so the id read equals the id written.
      /// </summary>
      public ModuleInstanceId Unmarshal(UnsafeReader reader) => new ModuleInstanceId(reader.ReadLong());
    }
  }
}
