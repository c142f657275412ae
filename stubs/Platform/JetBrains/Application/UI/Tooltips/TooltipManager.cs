// Stand-in for the vendor platform's tooltip manager: the IDE draws tooltips, so the backend's host
// only logs what it would show.
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Util.Logging;
using JetBrains.Util;

namespace JetBrains.Application.UI.Tooltips
{
  [ShellComponent]
  public class TooltipManager : ITooltipManager
  {
    public void Show(string text, PopupWindowContextSource source) => Logger.GetLogger<TooltipManager>().Info("Tooltip: " + text);
  }
}
