/*
 * Collects the outcome of one scaffolding item: an optional path to open, the paths to refresh,
 * and errors added while it runs. The item counts as succeeded only while no error has been added.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Scaffolding
{
  public class ScaffoldingItemResult
  {
    private readonly List<string> myErrors;

    [CanBeNull]
    public string PathToOpen { get; }

    [NotNull]
    public List<string> PathsToRefresh { get; }

    public ScaffoldingItemResult([CanBeNull] string pathToOpen, [NotNull] List<string> pathsToRefresh)
    {
      myErrors = new List<string>();
      PathToOpen = pathToOpen;
      // The caller's list is kept as given, so later changes to it show through this property.
      PathsToRefresh = pathsToRefresh;
    }

    public bool IsSucceeded => myErrors.IsEmpty();

    public void AddError(string error)
    {
      myErrors.Add(error);
    }

    public IEnumerable<string> GetErrors()
    {
      return myErrors;
    }
  }
}
