// Stand-in for the vendor platform's marker of texts still to be localized, in the namespace that
// all its callers import.
namespace JetBrains.Util
{
  public static class LocalizationTodoEx
  {
    /// <summary>Marks a text that is still to be localized.</summary>
    public static string IMPORTANT_TODO(this string text) => text;
    public static JetBrains.UI.RichText.RichText IMPORTANT_TODO(this JetBrains.UI.RichText.RichText text) => text;
  }
}
