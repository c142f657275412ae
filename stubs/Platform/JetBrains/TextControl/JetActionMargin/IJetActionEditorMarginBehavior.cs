// Stand-in for the vendor platform's IJetActionEditorMarginBehavior: how the editor's margin shows
// the actions at the caret.
namespace JetBrains.TextControl.JetActionMargin
{
  public interface IJetActionEditorMarginBehavior
  {
  }
}
