// Stand-in for the vendor platform's Windows declarations: a region of a process's memory as VirtualQueryEx tells it.
using System;
using System.Runtime.InteropServices;

namespace JetBrains.Interop.WinApi.Declarations.Structures
{
  [StructLayout(LayoutKind.Sequential)]
  public struct MEMORY_BASIC_INFORMATION
  {
    public IntPtr BaseAddress;
    public IntPtr AllocationBase;
    public uint AllocationProtect;
    public IntPtr RegionSize;
    public uint State;
    public uint Protect;
    public uint Type;
  }
}
