/*
 * Combines a target framework filter and a text filter into one session filter, where an element
 * passes only if both accept it. An empty or null framework selection accepts every element. The
 * text side uses a cached snapshot that is rebuilt whenever the live search query differs from the
 * query it was built for. Dependencies of both filters are gathered once in the constructor and
 * exposed together.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.UI.BindableLinq.Dependencies;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.Filters;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.UnitTesting.Filters
{
  public class RiderUnitTestAdditionalFilter : IUnitTestSessionFilter
  {
    [NotNull] private readonly UnitTestTargetFrameworkFilter myTargetFrameworkFilter;
    [NotNull] private readonly IUnitTestTextFilter myTextFilter;
    [NotNull] private readonly UnitTestSessionTree myTree;

    [NotNull]
    [ItemNotNull]
    private readonly List<IDependencyDefinition> myDependencies;

    [CanBeNull]
    private RiderUnitTestTextFilterSnapshot myTextFilterSnapshot;

    [CanBeNull]
    private RiderUnitTestTextFilterSnapshot TextFilterSnapshot
    {
      get
      {
        // The cache is reused only while its query equals the current one. A null cache or a
        // changed query calls Create, which returns null for a blank query, so while the query is
        // blank a snapshot is recreated on every access.
        if (myTextFilterSnapshot != null && myTextFilterSnapshot.SearchQuery == myTextFilter.SearchQuery.Value)
          return myTextFilterSnapshot;

        return myTextFilterSnapshot = RiderUnitTestTextFilterSnapshot.Create(myTextFilter, myTree);
      }
    }

    public RiderUnitTestAdditionalFilter([NotNull] UnitTestTargetFrameworkFilter targetFrameworkFilter, [NotNull] IUnitTestTextFilter textFilter,
      [NotNull] UnitTestSessionTree tree)
    {
      myTargetFrameworkFilter = targetFrameworkFilter;
      myTextFilter = textFilter;
      myTree = tree;
      myDependencies = new List<IDependencyDefinition>();
      myDependencies.AddRange(myTargetFrameworkFilter.Dependencies);
      myDependencies.AddRange(textFilter.Dependencies);
    }

    private bool TfMatches(IUnitTestElement element)
    {
      ISet<TargetFrameworkId> selectedTargetFrameworkIds = myTargetFrameworkFilter.SelectedTargetFrameworkIds.Value;
      // No selected frameworks means no framework restriction, so Matches on the framework filter
      // is skipped entirely.
      if (selectedTargetFrameworkIds == null || selectedTargetFrameworkIds.Count == 0)
        return true;

      return myTargetFrameworkFilter.Matches(element);
    }

    private bool TextMatches(IUnitTestElement element)
    {
      // A null snapshot comes from a blank query and means no text restriction, so the element
      // passes.
      return TextFilterSnapshot?.Matches(element) ?? true;
    }

    public bool Matches(IUnitTestElement element)
    {
      return TfMatches(element) && TextMatches(element);
    }

    public IEnumerable<IDependencyDefinition> Dependencies => myDependencies;
  }
}
