// Stand-in for the vendor platform's IOverridableMember: a member that others may override or implement.
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi.Search;

namespace JetBrains.MelbeTra.Psi
{
  public interface IOverridableMember : ITypeMember, IClrDeclaredElement
  {
    /// <summary>The members of base types that this one overrides or implements, at the top of their hierarchies.</summary>
    IEnumerable<OverridableMemberInstance> GetRootSuperMembers();

    /// <summary>Where the member may be used.</summary>
    ISearchDomain GetSearchDomain();
  }
}
