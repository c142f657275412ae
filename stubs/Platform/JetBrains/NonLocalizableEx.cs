// Stand-in for the vendor platform's marker of strings that are not to be translated, as code in the
// platform's namespaces reaches it without an import.
namespace JetBrains
{
  public static class NonLocalizableEx
  {
    public static string NON_LOCALIZABLE(this string text) => text;
  }
}
