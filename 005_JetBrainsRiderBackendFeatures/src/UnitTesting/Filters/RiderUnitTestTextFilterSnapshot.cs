/*
 * Holds one fixed search query and matches unit test elements by looking up their nodes in the
 * live tree model, testing the filter text of each node and its ancestors. An element passes if
 * any of its nodes, or any ancestor of one, matches. Create returns null for a null or whitespace
 * query, and callers treat null as no text filter.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.UI.TreeModels.New;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.Filters;
using JetBrains.Text;
using JetBrains.Util;
using JetBrains.Util.dataStructures.TypedIntrinsics;

namespace JetBrains.Rider.Backend.Features.UnitTesting.Filters
{
  public class RiderUnitTestTextFilterSnapshot : IUnitTestTextFilterSnapshot
  {
    private readonly LiveTreeGroupModel<Int32<IUnitTestElement>> myTreeModel;

    private readonly object myMatcherLock = new object();
    private readonly IdentifierMatcher myMatcher;
    
    public string SearchQuery { get; }
    public IEnumerable<JetBrains.Application.UI.BindableLinq.Dependencies.IDependencyDefinition> Dependencies { get; }

    private RiderUnitTestTextFilterSnapshot(string searchQuery,
      IEnumerable<JetBrains.Application.UI.BindableLinq.Dependencies.IDependencyDefinition> dependencies,
      LiveTreeGroupModel<Int32<IUnitTestElement>> treeModel)
    {
      myTreeModel = treeModel;
      myMatcher = new IdentifierMatcher(searchQuery); // MatchingStyle == SubstringStart
      SearchQuery = searchQuery;
      Dependencies = dependencies;
    }

    public bool Matches(IUnitTestElement element)
    {
      if (StringUtil.IsNullOrEmpty(SearchQuery))
        return true;

      // An element can appear as several nodes in the grouped tree, and one matching node is
      // enough.
      return myTreeModel.GetNodes(element.Id).Any(Matches);
    }

    private bool Matches([CanBeNull] ITreeModelNode node)
    {
      if (node == null) return false;

      var name = RiderUnitTestTreeNodePresenter.GetTextForFilter(node);
      // The single matcher is used under a lock, so concurrent Matches calls wait for each other
      // here.
      lock (myMatcherLock)
      {
        if (myMatcher.Matches(name))
          return true;
      }

      // Walks up toward the root. For example, a query matching a fixture's text accepts every
      // test method beneath that fixture.
      if (node.Parent != null)
        return Matches(node.Parent);

      return false;
    }

    [CanBeNull]
    public static RiderUnitTestTextFilterSnapshot Create([NotNull] IUnitTestTextFilter filter,
      [NotNull] LiveTreeGroupModel<Int32<IUnitTestElement>> treeModel)
    {
      string searchQuery = filter.SearchQuery.Value;
      if (StringUtil.IsNullOrWhitespace(searchQuery))
        return null;
      return new RiderUnitTestTextFilterSnapshot(searchQuery, filter.Dependencies, treeModel);
    }
  }
}
