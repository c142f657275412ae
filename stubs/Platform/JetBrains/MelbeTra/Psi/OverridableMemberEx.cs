// Stand-in for the vendor platform's helpers of overridable members.
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.MelbeTra.Psi
{
  public static class OverridableMemberEx
  {
    /// <summary>The roots of the member's hierarchies; with <paramref name="includeSelf"/>, the member itself where it overrides nothing.</summary>
    public static IList<OverridableMemberInstance> GetRootSuperMembers(this IOverridableMember member, bool includeSelf)
    {
      var roots = member.GetRootSuperMembers().ToList();
      if (includeSelf && roots.Count == 0) roots.Add(new OverridableMemberInstance(member));
      return roots;
    }
  }
}
