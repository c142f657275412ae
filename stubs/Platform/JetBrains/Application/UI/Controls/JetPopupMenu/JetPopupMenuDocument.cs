// Stand-in for the vendor platform's document of a popup menu: the items it shows now.
using System.Collections.Generic;
using JetBrains.Application.UI.Controls.JetPopupMenu.Detail;

namespace JetBrains.Application.UI.Controls.JetPopupMenu
{
  public class JetPopupMenuDocument
  {
    public IList<JetPopupMenuItem> CurrentItems { get; } = new List<JetPopupMenuItem>();
  }
}
