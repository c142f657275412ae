/*
 * Wraps a long as a module id of its own type, so the compiler rejects it where a different kind
 * of id is wanted. Equality, ordering, hashing and text all follow the wrapped long, and the
 * nested marshaller writes that long alone.
 */
using System;
using JetBrains.Serialization;

namespace DPA.Core.Model.Id
{
  /// <summary>
  /// Identifier of a stored entity, handed out in increasing order by the storage's id generator;
  /// 0 is the empty one.
  /// </summary>
  public readonly struct ModuleId : IId, IEquatable<ModuleId>, IComparable<ModuleId>
  {
    /// <summary>
    /// The default struct, with Value 0, so IsEmpty holds for it and for new ModuleId(0).
    /// </summary>
    public static readonly ModuleId Empty = default;

    public static readonly IUnsafeMarshaller<ModuleId> UnsafeMarshaller = new Marshaller();

    public ModuleId(long value) => Value = value;

    public long Value { get; }

    public bool IsEmpty => Value == 0;

    public bool Equals(ModuleId other) => Value == other.Value;
    public override bool Equals(object obj) => obj is ModuleId other && Equals(other);
    public override int GetHashCode() => Value.GetHashCode();
    public int CompareTo(ModuleId other) => Value.CompareTo(other.Value);
    /// <summary>
    /// Only the number is printed, e.g. "7" for new ModuleId(7).
    /// </summary>
    public override string ToString() => Value.ToString();

    public static bool operator ==(ModuleId left, ModuleId right) => left.Value == right.Value;
    public static bool operator !=(ModuleId left, ModuleId right) => left.Value != right.Value;
    public static bool operator <(ModuleId left, ModuleId right) => left.Value < right.Value;
    public static bool operator >(ModuleId left, ModuleId right) => left.Value > right.Value;
    public static bool operator <=(ModuleId left, ModuleId right) => left.Value <= right.Value;
    public static bool operator >=(ModuleId left, ModuleId right) => left.Value >= right.Value;

    private sealed class Marshaller : IUnsafeMarshaller<ModuleId>
    {
      public void Marshal(UnsafeWriter writer, ModuleId value) => writer.Write(value.Value);
      /// <summary>
      /// Reads back the single long Marshal wrote, so the id survives a round trip unchanged.
      /// </summary>
      public ModuleId Unmarshal(UnsafeReader reader) => new ModuleId(reader.ReadLong());
    }
  }
}
