// Stand-in for the vendor platform's ToolWindowManager: the IDE's tool windows (a plain host: the IDE draws them).
using JetBrains.Application;

namespace JetBrains.Application.UI.ToolWindowManagement
{
  [ShellComponent]
  public class ToolWindowManager
  {
  }
}
