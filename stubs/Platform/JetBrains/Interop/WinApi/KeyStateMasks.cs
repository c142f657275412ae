// Stand-in for the vendor platform's KeyStateMasks: the keys and buttons held during a click.
using System;

namespace JetBrains.Interop.WinApi
{
  [Flags]
  public enum KeyStateMasks
  {
    NONE = 0,
    LEFT_BUTTON = 1,
    RIGHT_BUTTON = 2,
    SHIFT_KEY = 4,
    CTRL_KEY = 8,
    MIDDLE_BUTTON = 16,
    ALT_KEY = 32
  }
}
