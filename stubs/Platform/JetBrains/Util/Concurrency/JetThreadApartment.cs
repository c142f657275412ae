// Stand-in for the vendor platform's JetThreadApartment: puts the current thread into a COM
// apartment. There is no COM apartment off Windows; there it is the runtime's setting.
using System.Threading;

namespace JetBrains.Util.Concurrency
{
  public static class JetThreadApartment
  {
    public static void STAThread()
    {
      if (System.OperatingSystem.IsWindows()) Thread.CurrentThread.TrySetApartmentState(ApartmentState.STA);
    }
  }
}
