// Stand-in for the vendor platform's ThemedIconConventions: the pack of a class of icons, named after
// the class without its "ThemedIcons" ending.
namespace JetBrains.Application.Icons
{
  public static class ThemedIconConventions
  {
    private const string Suffix = "ThemedIcons";

    public static string MakeIconPackIdentifier(string iconClassName) =>
      iconClassName.EndsWith(Suffix) && iconClassName.Length > Suffix.Length ? iconClassName.Substring(0, iconClassName.Length - Suffix.Length) : iconClassName;
  }
}
