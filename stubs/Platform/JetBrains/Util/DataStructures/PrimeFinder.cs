// Stand-in for the vendor platform's PrimeFinder: prime numbers for sizing hashed structures.
namespace JetBrains.Util.DataStructures
{
  public static class PrimeFinder
  {
    /// <summary>The least prime number that is not less than the value.</summary>
    public static int NextPrime(int value)
    {
      for (var candidate = System.Math.Max(value, 2); ; candidate++)
      {
        var prime = true;
        for (var divisor = 2; (long)divisor * divisor <= candidate && prime; divisor++) prime = candidate % divisor != 0;
        if (prime) return candidate;
      }
    }
  }
}
