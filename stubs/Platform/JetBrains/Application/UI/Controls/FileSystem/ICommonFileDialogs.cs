// Stand-in for the vendor platform's ICommonFileDialogs: the IDE's dialogs that choose files and
// folders.
namespace JetBrains.Application.UI.Controls.FileSystem
{
  public interface ICommonFileDialogs
  {
  }
}
