// Stand-in for the vendor platform's Name: a name parsed by a naming rule: its prefix, the words inside and its suffix.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Psi.Naming.Elements
{
  public class Name
  {
    public Name(NameElement namePrefix, IReadOnlyList<NameElement> innerElements, NameElement nameSuffix)
    {
      NamePrefix = namePrefix;
      InnerElements = innerElements;
      NameSuffix = nameSuffix;
    }

    public NameElement NamePrefix { get; }
    public IReadOnlyList<NameElement> InnerElements { get; }
    public NameElement NameSuffix { get; }
  }
}
