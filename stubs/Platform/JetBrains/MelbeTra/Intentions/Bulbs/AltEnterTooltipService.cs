// Stand-in for the vendor platform's AltEnterTooltipService: the text of the tooltip that tells of Alt+Enter.
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.Intentions.Bulbs
{
  public abstract class AltEnterTooltipService
  {
    public abstract RichText GetAltEnterTipText(IActionManager actionman);
  }
}
