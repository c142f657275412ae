// Stand-in for the vendor platform's OpensUriEx: opens a URI in the program that the machine opens
// it with (its browser).
using System;
using System.Diagnostics;
using JetBrains.Diagnostics;

namespace JetBrains.Application.StdApplicationUI
{
  public static class OpensUriEx
  {
    public static void Open(Uri uri)
    {
      try
      {
        Process.Start(new ProcessStartInfo(uri.AbsoluteUri) { UseShellExecute = true })?.Dispose();
      }
      catch (System.ComponentModel.Win32Exception e)
      {
        JetBrains.Util.Logging.Logger.GetLogger(typeof(OpensUriEx)).Warn($"Cannot open {uri}: {e.Message}");
      }
    }
  }
}
