// Stand-in for the profilers' home user interface: the service that shows its dialogs.
namespace JetBrains.Profiler.Home.Presentation.Common.Controls.Dialogs
{
  public interface IDialogService
  {
  }
}
