// Stand-in for the vendor platform's ElementLinkCollector: gathers the references (cref) that a rendered documentation links to.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Feature.Services.QuickDoc.Render
{
  public class ElementLinkCollector
  {
    public List<string> Links { get; } = new List<string>();
  }
}
