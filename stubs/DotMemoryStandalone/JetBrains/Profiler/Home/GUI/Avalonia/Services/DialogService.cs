// Stand-in for the profilers' home user interface: the service that shows its dialogs (its
// dialogs are the application's and not here).
using JetBrains.Profiler.Home.Presentation.Common.Controls.Dialogs;

namespace JetBrains.Profiler.Home.GUI.Avalonia.Services
{
  public class DialogService : IDialogService
  {
  }
}
