// Stand-in for the vendor platform's HostTooltipManagerComponent: the tooltips that the IDE shows for the
// backend; it takes the place of the shell's tooltip manager.
using JetBrains.Application;
using JetBrains.Application.UI.Tooltips;

namespace JetBrains.RdBackend.Common.Features.Services
{
  [ShellComponent]
  public class HostTooltipManagerComponent : TooltipManager
  {
  }
}
