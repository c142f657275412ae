// Stand-in for the vendor platform's FileFlagsAndAttributes: the flags and attributes of a file
// handle that is opened (Win32 values).
using System;

namespace JetBrains.Interop.WinApi.Declarations.Constants
{
  [Flags]
  public enum FileFlagsAndAttributes : uint
  {
    Normal = 0x80,
    DeleteOnClose = 0x04000000,
  }
}
