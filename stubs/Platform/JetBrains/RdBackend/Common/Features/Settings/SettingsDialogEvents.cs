// Stand-in for the events of the IDE's settings dialog, a host that is not rebuilt: this host shows
// no settings dialog, so the dialog is never saved and OnSave never fires.
using JetBrains.Application;
using JetBrains.Collections.Viewable;
using JetBrains.Core;

namespace JetBrains.RdBackend.Common.Features.Settings
{
  [ShellComponent]
  public class SettingsDialogEvents : ISettingsDialogEvents
  {
    public ISource<Unit> OnSave { get; } = new Signal<Unit>();
  }
}
