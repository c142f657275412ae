// Stand-in for the vendor platform's Pair: two values, equal where both values are; a reference, which
// callers give as null where there is no pair.
namespace JetBrains.Util
{
  public sealed class Pair<TFirst, TSecond> : System.IEquatable<Pair<TFirst, TSecond>>
  {
    public Pair(TFirst first, TSecond second)
    {
      First = first;
      Second = second;
    }

    public TFirst First { get; }
    public TSecond Second { get; }

    public void Deconstruct(out TFirst first, out TSecond second)
    {
      first = First;
      second = Second;
    }

    public bool Equals(Pair<TFirst, TSecond> other) => other != null &&
      System.Collections.Generic.EqualityComparer<TFirst>.Default.Equals(First, other.First) && System.Collections.Generic.EqualityComparer<TSecond>.Default.Equals(Second, other.Second);

    public override bool Equals(object obj) => obj is Pair<TFirst, TSecond> other && Equals(other);

    public override int GetHashCode() => System.HashCode.Combine(First, Second);

    public override string ToString() => $"({First}, {Second})";
  }

  public static class Pair
  {
    public static Pair<TFirst, TSecond> Of<TFirst, TSecond>(TFirst first, TSecond second) => new Pair<TFirst, TSecond>(first, second);
  }
}
