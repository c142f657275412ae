// Stand-in for the vendor platform's UIDataConstants: the data of the IDE's user interface in a data context.
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.PopupLayout;

namespace JetBrains.Application.UI.DataContext
{
  public static class UIDataConstants
  {
    /// <summary>Where a popup of the context's action opens.</summary>
    public static readonly DataConstant<PopupWindowContextSource> PopupWindowContextSource = new DataConstant<PopupWindowContextSource>("PopupWindowContextSource");
  }
}
