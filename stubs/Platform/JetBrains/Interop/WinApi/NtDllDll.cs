// Stand-in for the vendor platform's NtDllDll: the Windows ntdll calls its callers use. Each
// returns an NTSTATUS (negative on failure).
using System.Runtime.InteropServices;

namespace JetBrains.Interop.WinApi
{
  public static unsafe class NtDllDll
  {
    [DllImport("ntdll.dll")]
    public static extern int NtSuspendProcess(void* processHandle);

    [DllImport("ntdll.dll")]
    public static extern int NtResumeProcess(void* processHandle);
  }
}
