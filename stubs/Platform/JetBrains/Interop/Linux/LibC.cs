// Stand-in for the vendor platform's LibC: calls into the C library of Linux.
using System.Runtime.InteropServices;

namespace JetBrains.Interop.Linux
{
  public static class LibC
  {
    public enum PrCtlFlags
    {
      PR_SET_PTRACER = 0x59616d61
    }

    [DllImport("libc", EntryPoint = "prctl", SetLastError = true)]
    private static extern int prctl(int option, ulong arg2, ulong arg3, ulong arg4, ulong arg5);

    public static int prctl(int option, int arg2) => prctl(option, (ulong)arg2, 0, 0, 0);
  }
}
