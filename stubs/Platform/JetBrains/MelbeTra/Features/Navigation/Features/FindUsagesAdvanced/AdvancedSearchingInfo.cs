// Stand-in for the vendor platform's AdvancedSearchingInfo: what an advanced search looks for, and where.
using JetBrains.MelbeTra.Psi;
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Features.Navigation.Features.FindUsagesAdvanced
{
  public sealed class AdvancedSearchingInfo
  {
    public AdvancedSearchingInfo(ICollection<DeclaredElementInstance> instances, bool findDerived)
    {
      Instances = instances;
      FindDerived = findDerived;
    }

    public ICollection<DeclaredElementInstance> Instances { get; }
    public bool FindDerived { get; }
  }
}
