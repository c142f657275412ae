// Stand-in for the vendor platform's Hash: combines hash codes.
namespace JetBrains.Util
{
  public static class Hash
  {
    public static int Combine(int first, int second) => unchecked(first * 397 ^ second);
  }
}
