// Stand-in for the Windows desktop framework's IWin32Window (a window that a dialog is shown over):
// Windows Forms comes only with that framework, which this Linux-started backend cannot reference.
namespace System.Windows.Forms
{
  public interface IWin32Window
  {
  }
}
