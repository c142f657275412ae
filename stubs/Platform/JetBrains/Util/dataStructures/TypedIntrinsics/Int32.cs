// Stand-in for the vendor platform's Int32<T>: an integer tagged with what it counts (lines,
// columns), so that counts of different things are not mixed.
using System;

namespace JetBrains.Util.dataStructures.TypedIntrinsics
{
  public readonly struct Int32<T> : IComparable<Int32<T>>, IEquatable<Int32<T>>
  {
    public static readonly Int32<T> O = new Int32<T>(0);
    public static readonly Int32<T> I = new Int32<T>(1);

    public Int32(int value) { Value = value; }
    public int Value { get; }
    public int ToInt32(System.IFormatProvider provider) => Value;
    public string ToString(System.IFormatProvider provider) => Value.ToString(provider);
    public Int32<T> Plus1() => new Int32<T>(Value + 1);

    public static Int32<T> operator -(Int32<T> left, Int32<T> right) => new Int32<T>(left.Value - right.Value);
    public static Int32<T> operator +(Int32<T> left, Int32<T> right) => new Int32<T>(left.Value + right.Value);
    public static Int32<T> operator +(Int32<T> left, int right) => new Int32<T>(left.Value + right);
    public static bool operator >(Int32<T> left, Int32<T> right) => left.Value > right.Value;
    public static bool operator >(Int32<T> left, int right) => left.Value > right;
    public static bool operator <(Int32<T> left, int right) => left.Value < right;
    public static bool operator <(Int32<T> left, Int32<T> right) => left.Value < right.Value;
    public static bool operator >=(Int32<T> left, Int32<T> right) => left.Value >= right.Value;
    public static bool operator <=(Int32<T> left, Int32<T> right) => left.Value <= right.Value;
    public static bool operator >=(Int32<T> left, int right) => left.Value >= right;
    public static bool operator <=(Int32<T> left, int right) => left.Value <= right;
    public static bool operator ==(Int32<T> left, Int32<T> right) => left.Value == right.Value;
    public static bool operator !=(Int32<T> left, Int32<T> right) => left.Value != right.Value;
    public static explicit operator int(Int32<T> value) => value.Value;
    public static explicit operator Int32<T>(int value) => new Int32<T>(value);
    public int CompareTo(Int32<T> other) => Value.CompareTo(other.Value);
    public bool Equals(Int32<T> other) => Value == other.Value;
    public override bool Equals(object obj) => obj is Int32<T> other && Equals(other);
    public override int GetHashCode() => Value;
    public override string ToString() => Value.ToString();
  }
}
