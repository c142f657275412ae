// Stand-in for the vendor platform's helpers of rich texts: TODO marks a text that is not localized
// yet, NON_LOCALIZABLE one that is not to be.
namespace JetBrains.UI.RichText
{
  public static class RichTextEx
  {
    public static RichText TODO(this RichText text) => text;
    public static RichText NON_LOCALIZABLE(this RichText text) => text;
  }
}
