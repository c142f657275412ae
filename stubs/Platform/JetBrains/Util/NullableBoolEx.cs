// Stand-in for the vendor platform's helper of three-state flags.
namespace JetBrains.Util
{
  public static class NullableBoolEx
  {
    public static bool HasTrueValue(this bool? value) => value == true;
  }
}
