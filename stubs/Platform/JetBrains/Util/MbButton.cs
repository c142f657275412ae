// Stand-in for the vendor platform's MbButton: the buttons of a message box, with the values that
// Windows gives them.
using System;

namespace JetBrains.Util
{
  [Flags]
  public enum MbButton : uint
  {
    MB_OKCANCEL = 0x1,
    MB_YESNOCANCEL = 0x3,
    MB_YESNO = 0x4
  }
}
