using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.CodeStructure
{
  /// <summary>
  /// Joins the file structure browser to the IDE: the browser builds while the IDE shows the file
  /// structure's tool window or popup, each structure it builds goes to the IDE, and the item the IDE
  /// navigates to is the one of that index among the structure's navigation elements.
  /// </summary>
  [SolutionComponent]
  internal class RiderCodeStructureHost
  {
    public RiderCodeStructureHost(Lifetime lifetime, [NotNull] ISolution solution, [NotNull] RiderCodeStructureBrowser browser)
    {
      var model = solution.GetProtocolSolution().GetCodeStructureModel();
      model.IsToolWindowVisible.Advise(lifetime, visible => browser.IsToolWindowVisible.Value = visible);
      model.IsPopupVisible.Advise(lifetime, visible => browser.IsPopupVisible.Value = visible);
      browser.CodeStructureTree.Advise(lifetime, tree =>
      {
        StructureElements = tree.buildContext.NavigationElements;
        model.Tree.Value = tree.buildContext.Nodes;
      });
      model.Navigate.Advise(lifetime, index =>
      {
        if (index >= 0 && index < StructureElements.Count)
          StructureElements[index].Navigate(true);
      });
    }

    /// <summary>The navigation elements of the structure last sent, by the index of their item.</summary>
    [NotNull, ItemNotNull]
    public IList<IFileStructureElement> StructureElements { get; private set; } = EmptyList<IFileStructureElement>.Instance;
  }
}
