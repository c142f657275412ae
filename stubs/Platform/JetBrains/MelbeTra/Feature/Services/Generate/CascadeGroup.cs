// Stand-in for the vendor platform's CascadeGroup: several nested groups of one generate element.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Feature.Services.Generate
{
  public class CascadeGroup
  {
    public CascadeGroup(params object[] groups) { Groups = groups; }

    public IList<object> Groups { get; }
  }
}
