// Stand-in for the vendor platform's LocalizedStringExtensions: marks a text that is not to be
// translated (it stays as it is).
namespace JetBrains.Application.I18n
{
  public static class LocalizedStringExtensions
  {
    public static string NON_LOCALIZABLE(string text) => text;
  }
}
