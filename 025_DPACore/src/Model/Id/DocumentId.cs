/*
 * Wraps a long as a document id of its own type, so it cannot be passed where another kind of id
 * is expected. Equality, hashing, ordering and text all use the wrapped number, and the nested
 * marshaller stores it as a single long.
 */
using System;
using JetBrains.Serialization;

namespace DPA.Core.Model.Id
{
  /// <summary>
  /// Identifier of a stored entity, handed out in increasing order by the storage's id generator;
  /// 0 is the empty one.
  /// </summary>
  public readonly struct DocumentId : IId, IEquatable<DocumentId>, IComparable<DocumentId>
  {
    /// <summary>
    /// The default struct has Value 0, so IsEmpty is true for it and for new DocumentId(0).
    /// </summary>
    public static readonly DocumentId Empty = default;

    public static readonly IUnsafeMarshaller<DocumentId> UnsafeMarshaller = new Marshaller();

    public DocumentId(long value) => Value = value;

    public long Value { get; }

    public bool IsEmpty => Value == 0;

    public bool Equals(DocumentId other) => Value == other.Value;
    public override bool Equals(object obj) => obj is DocumentId other && Equals(other);
    public override int GetHashCode() => Value.GetHashCode();
    /// <summary>
    /// Ordering by the raw number means 3 sorts before 10, and a negative value, which the
    /// constructor accepts, sorts before both.
    /// </summary>
    public int CompareTo(DocumentId other) => Value.CompareTo(other.Value);
    public override string ToString() => Value.ToString();

    public static bool operator ==(DocumentId left, DocumentId right) => left.Value == right.Value;
    public static bool operator !=(DocumentId left, DocumentId right) => left.Value != right.Value;
    public static bool operator <(DocumentId left, DocumentId right) => left.Value < right.Value;
    public static bool operator >(DocumentId left, DocumentId right) => left.Value > right.Value;
    public static bool operator <=(DocumentId left, DocumentId right) => left.Value <= right.Value;
    public static bool operator >=(DocumentId left, DocumentId right) => left.Value >= right.Value;

    private sealed class Marshaller : IUnsafeMarshaller<DocumentId>
    {
      public void Marshal(UnsafeWriter writer, DocumentId value) => writer.Write(value.Value);
      /// <summary>
      /// Reads the long that Marshal wrote, so a round trip gives an equal id.
      /// </summary>
      public DocumentId Unmarshal(UnsafeReader reader) => new DocumentId(reader.ReadLong());
    }
  }
}
