// Stand-in for the vendor platform's UnitTestTextFilter: the tests whose node (or a node above it) has the search text in its name.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.BindableLinq.Dependencies;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework.Criteria;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.Filters
{
  public class UnitTestTextFilter : IUnitTestTreeFilter
  {
    public UnitTestTextFilter(Lifetime lifetime, IShellLocks locks, IUnitTestTree tree)
    {
      SearchQuery.Change.Advise(lifetime, args =>
      {
        if (!args.HasNew) return;
        Value.Value = FilterValue.Create(string.IsNullOrEmpty(args.New) ? SolutionCriterion.Instance : new TextCriterion(args.New, tree));
      });
    }

    public IProperty<string> SearchQuery { get; } = new Property<string>("UnitTestTextFilter.SearchQuery", "");
    public IProperty<IUnitTestTreeFilterValueObject> Value { get; } = new Property<IUnitTestTreeFilterValueObject>("UnitTestTextFilter.Value", FilterValue.Create(SolutionCriterion.Instance));
    public bool IsReady => true;
    public IEnumerable<IDependencyDefinition> Dependencies => new IDependencyDefinition[0];

    private sealed class TextCriterion : IUnitTestElementCriterion
    {
      private readonly string myText;
      private readonly IUnitTestTree myTree;
      public TextCriterion(string text, IUnitTestTree tree) { myText = text; myTree = tree; }

      public bool Matches(IUnitTestElement element) => myTree.GetNodes(element.Id).OfType<IUnitTestTreeNode>().Any(Matches);

      private bool Matches(IUnitTestTreeNode node) =>
        node != null && ((node.RichText.Value?.Text ?? "").IndexOf(myText, System.StringComparison.OrdinalIgnoreCase) >= 0 || Matches(node.Parent));
    }
  }
}
