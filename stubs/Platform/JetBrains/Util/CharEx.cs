// Stand-in for the vendor platform's quick tests of characters.
namespace JetBrains.Util
{
  public static class CharEx
  {
    public static bool IsLetterFast(this char c) => char.IsLetter(c);
    public static bool IsDigitFast(this char c) => c >= '0' && c <= '9';
  }
}
