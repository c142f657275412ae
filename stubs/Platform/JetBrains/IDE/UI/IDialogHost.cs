// Stand-in for the vendor platform's IDialogHost: shows the backend's dialogs in the IDE.
namespace JetBrains.IDE.UI
{
  public interface IDialogHost
  {
  }
}
