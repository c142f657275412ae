// Stand-in for the vendor platform's marker of strings that are not to be translated.
namespace JetBrains.Application.I18n
{
  public static class NonLocalizableEx
  {
    public static string NON_LOCALIZABLE(this string text) => text;

    public static string NonLocalizable(this string text) => text;

    /// <summary>Marks a string that is still to be translated.</summary>
    public static string TODO(this string text) => text;

    /// <summary>Marks a property of a string that is still to be translated.</summary>
    public static JetBrains.Collections.Viewable.IViewableProperty<string> TODO(this JetBrains.Collections.Viewable.IViewableProperty<string> text) => text;
  }
}
