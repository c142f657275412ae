// Stand-in for the vendor platform's PopupWindowContext: the place a popup opens at (the IDE places popups itself).
namespace JetBrains.Application.UI.PopupLayout
{
  public class PopupWindowContext
  {
  }
}
