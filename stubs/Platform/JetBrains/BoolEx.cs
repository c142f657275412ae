// Stand-in for the vendor platform's helpers: a flag as the integer native calls take.
namespace JetBrains
{
  public static class BoolEx
  {
    public static int ToInt(this bool value) => value ? 1 : 0;
  }
}
