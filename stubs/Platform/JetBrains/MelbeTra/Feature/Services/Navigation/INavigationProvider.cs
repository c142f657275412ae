// Stand-in for the vendor platform's INavigationProvider: the navigation points of a target of a kind.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Feature.Services.Navigation
{
  public interface INavigationProvider<in TTarget>
  {
    bool IsApplicable(TTarget target);
    IEnumerable<INavigationPoint> CreateNavigationPoints(TTarget target);
  }
}
