// Stand-in for the vendor platform's HelpSystem: the IDE's online help (the IDE opens it).

namespace JetBrains.Application.UI.Help
{
  [ShellComponent]
  public class HelpSystem
  {
  }
}
