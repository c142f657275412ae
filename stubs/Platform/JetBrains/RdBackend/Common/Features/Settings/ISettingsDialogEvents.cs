// Stand-in for the vendor platform's ISettingsDialogEvents: what happens in the IDE's settings
// dialog that the backend's settings follow (the dialog saved its pages).
using JetBrains.Collections.Viewable;
using JetBrains.Core;

namespace JetBrains.RdBackend.Common.Features.Settings
{
  public interface ISettingsDialogEvents
  {
    ISource<Unit> OnSave { get; }
  }
}
