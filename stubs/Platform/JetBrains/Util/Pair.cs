// Stand-in for the vendor platform's Pair: two values.
namespace JetBrains.Util
{
  public readonly struct Pair<TFirst, TSecond>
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

    public override string ToString() => $"({First}, {Second})";
  }

  public static class Pair
  {
    public static Pair<TFirst, TSecond> Of<TFirst, TSecond>(TFirst first, TSecond second) => new Pair<TFirst, TSecond>(first, second);
  }
}
