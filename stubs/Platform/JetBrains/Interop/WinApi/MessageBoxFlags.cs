// Stand-in for the vendor platform's MessageBoxFlags: the buttons of a Windows message box, with
// the values that Windows gives them.
using System;

namespace JetBrains.Interop.WinApi
{
  [Flags]
  public enum MessageBoxFlags : uint
  {
    MB_OKCANCEL = 0x1,
    MB_YESNOCANCEL = 0x3,
    MB_YESNO = 0x4
  }
}
