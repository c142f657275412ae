// Stand-in for the vendor platform's ITextControlWindowEx: shows an editor's window, and focuses it
// when asked to activate it.
namespace JetBrains.TextControl
{
  public static class ITextControlWindowEx
  {
    public static void ShowOrFocus(ITextControlWindow window, bool activate)
    {
      window.IsVisibleOnScreen.Value = true;
      if (activate) window.IsFocused.Value = true;
    }
  }
}
