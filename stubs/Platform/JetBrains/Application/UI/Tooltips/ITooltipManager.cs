// Stand-in for the vendor platform's ITooltipManager: shows a tooltip in the IDE.
using JetBrains.Application.UI.PopupLayout;

namespace JetBrains.Application.UI.Tooltips
{
  public interface ITooltipManager
  {
    void Show(string text, PopupWindowContextSource source);
  }
}
