// Stand-in for the vendor platform's JetThreadApartment: puts the current thread into a
// single-threaded COM apartment where the system has one (Windows), and does nothing elsewhere.
using System;
using System.Threading;

namespace JetBrains.Util.Concurrency
{
  public static class JetThreadApartment
  {
    public static void STAThread()
    {
      if (OperatingSystem.IsWindows()) Thread.CurrentThread.TrySetApartmentState(ApartmentState.STA);
    }
  }
}
