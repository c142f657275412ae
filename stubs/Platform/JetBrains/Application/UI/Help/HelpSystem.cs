// Stand-in for the vendor platform's HelpSystem: opens the product's help on a topic. The help
// viewer is the IDE's; the stand-in keeps the topics asked for, in order.
using System.Collections.Generic;
using JetBrains.Application.Parts;

namespace JetBrains.Application.UI.Help
{
  [ShellComponent]
  public class HelpSystem
  {
    public enum HelpKind
    {
      Web
    }

    private readonly List<string> myShown = new List<string>();

    /// <summary>The topics asked for so far.</summary>
    public IReadOnlyList<string> Shown { get { lock (myShown) return myShown.ToArray(); } }

    public void ShowHelp(string keyword, HelpKind kind = default, string url = "")
    {
      lock (myShown) myShown.Add(keyword);
    }

    public void ShowProductHelp(string keyword, string url) => ShowHelp(keyword, default, url);
  }
}
