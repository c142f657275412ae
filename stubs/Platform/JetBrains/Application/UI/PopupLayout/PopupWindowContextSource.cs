// Stand-in for the vendor platform's PopupWindowContextSource: where the IDE anchors a popup (the
// main window, an editor's caret, ...); the IDE places popups itself, so it carries no position here.
namespace JetBrains.Application.UI.PopupLayout
{
  public class PopupWindowContextSource
  {
  }
}
