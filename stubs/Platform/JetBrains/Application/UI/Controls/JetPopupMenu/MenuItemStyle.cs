// Stand-in for the vendor platform's MenuItemStyle: how a menu's row shows (enabled or not).
using System;

namespace JetBrains.Application.UI.Controls.JetPopupMenu
{
  [Flags]
  public enum MenuItemStyle
  {
    None = 0,
    Enabled = 1
  }
}
