/*
 * Supplies the tooltip text that advertises the context-action shortcut. It combines the localized
 * context-actions label with a fixed-color paragraph holding the shortcut name, marked as not to
 * be localized. The action manager argument is not used.
 */
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.I18n;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Application.UI.ActionSystem.Text;
using JetBrains.MelbeTra.Intentions.Bulbs;
using JetBrains.UI.RichText;

namespace JetBrains.Rider.Backend.Features.Intentions.Gutter;

[ShellComponent]
public class RiderAltEnterTooltipService : AltEnterTooltipService
{
  public override RichText GetAltEnterTipText(IActionManager actionman)
  {
    return new RichText(Resources.Strings.ContextActions_Text + "<p style=\"color:#808080\">Alt+Enter</p>".NON_LOCALIZABLE());
  }
}
