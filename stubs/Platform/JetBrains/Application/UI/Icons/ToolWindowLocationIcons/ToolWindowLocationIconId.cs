// Stand-in for the vendor platform's ToolWindowLocationIconId: the icon of where a tool window is.
using JetBrains.UI.Icons;

namespace JetBrains.Application.UI.Icons.ToolWindowLocationIcons
{
  public sealed class ToolWindowLocationIconId : IconId
  {
    public ToolWindowLocationIconId(string toolWindowId) { ToolWindowId = toolWindowId; }
    public string ToolWindowId { get; }
  }
}
