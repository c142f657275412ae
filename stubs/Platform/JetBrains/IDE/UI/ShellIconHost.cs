// Stand-in for the vendor platform's icon host of the shell (the IDE draws the icons itself).

namespace JetBrains.IDE.UI
{
  [JetBrains.Application.ShellComponent]
  public class ShellIconHost : IIconHost
  {
  }
}
