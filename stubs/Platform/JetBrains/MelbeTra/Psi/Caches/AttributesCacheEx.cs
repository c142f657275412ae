// Stand-in for the vendor platform's index of the members of a solution's code by the attributes
// they carry. The stand-in's code model indexes no source code, so it finds none.
using System.Collections.Generic;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi.Caches
{
  public static class AttributesCacheEx
  {
    public static IEnumerable<FullTypeMemberName> GetFullTypeMembersByAttributeName(this ISolution solution, string attributeShortName) =>
      new FullTypeMemberName[0];
  }
}
