/*
 * Gives issues an id type of their own around a long, so an issue id cannot be mixed up with other
 * ids. Every comparison, the hash and the text form come from that long, and the marshaller writes
 * just the long.
 */
using System;
using JetBrains.Serialization;

namespace DPA.Core.Model.Id
{
  /// <summary>
  /// Identifier of a stored entity, handed out in increasing order by the storage's id generator;
  /// 0 is the empty one.
  /// </summary>
  public readonly struct IssueId : IId, IEquatable<IssueId>, IComparable<IssueId>
  {
    /// <summary>
    /// Same as default(IssueId): Value is 0, so IsEmpty is true.
    /// </summary>
    public static readonly IssueId Empty = default;

    public static readonly IUnsafeMarshaller<IssueId> UnsafeMarshaller = new Marshaller();

    public IssueId(long value) => Value = value;

    public long Value { get; }

    public bool IsEmpty => Value == 0;

    public bool Equals(IssueId other) => Value == other.Value;
    public override bool Equals(object obj) => obj is IssueId other && Equals(other);
    public override int GetHashCode() => Value.GetHashCode();
    public int CompareTo(IssueId other) => Value.CompareTo(other.Value);
    /// <summary>
    /// The text is only the number, for example "42" for new IssueId(42), with no type name.
    /// </summary>
    public override string ToString() => Value.ToString();

    public static bool operator ==(IssueId left, IssueId right) => left.Value == right.Value;
    public static bool operator !=(IssueId left, IssueId right) => left.Value != right.Value;
    public static bool operator <(IssueId left, IssueId right) => left.Value < right.Value;
    public static bool operator >(IssueId left, IssueId right) => left.Value > right.Value;
    public static bool operator <=(IssueId left, IssueId right) => left.Value <= right.Value;
    public static bool operator >=(IssueId left, IssueId right) => left.Value >= right.Value;

    private sealed class Marshaller : IUnsafeMarshaller<IssueId>
    {
      public void Marshal(UnsafeWriter writer, IssueId value) => writer.Write(value.Value);
      /// <summary>
      /// Mirrors Marshal, so an id read back equals the one written, and a stored 0 reads back as
      /// Empty.
      /// </summary>
      public IssueId Unmarshal(UnsafeReader reader) => new IssueId(reader.ReadLong());
    }
  }
}
