/*
 * Shows a modal Windows message box with the given text and the caption "Task Proxy", using a
 * direct user32 call with no owner window.
 */
using System.Runtime.InteropServices;

namespace JetBrains.Build.Tasks.ProxyToSolutionCompiledTaskTask.Infra
{
  static class DebugHelpers
  {
    [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern unsafe int MessageBoxW(void* hWnd,  string lpText,  string lpCaption,  uint uType);

  
    internal static unsafe void Msg(string msg)
    {
      MessageBoxW(null, msg, "Task Proxy", 0);
    }
  }
}
