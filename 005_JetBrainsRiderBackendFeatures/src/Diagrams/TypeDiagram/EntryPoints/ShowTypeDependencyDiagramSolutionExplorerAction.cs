/*
 * Solution-explorer entry point for the type dependency diagram. Text and icon are the same as the
 * other entry-point actions, and overriding Source with SOLUTION_EXPLORER is its only change to
 * ShowTypeDependencyDiagramAction.
 */
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.IDE.UI.Extensions;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.ExternalSources;
using JetBrains.MelbeTra.Feature.Services.ExternalSources.SolutionExplorer;
using JetBrains.MelbeTra.Feature.Services.Resources;
using JetBrains.Rider.Backend.Features.Solution;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.UI.Icons;

namespace JetBrains.Rider.Backend.Features.Diagrams.TypeDiagram.EntryPoints;

[Action(typeof(Strings), "ShowTypeDependencyDiagramActionText",
  Icon = typeof(FeaturesEnvironmentThemedIcons.TypeLayoutAlt))]
public class ShowTypeDependencyDiagramSolutionExplorerAction : ShowTypeDependencyDiagramAction
{
  /// <summary>
  /// Identifies the solution explorer as where the diagram request came from.
  /// </summary>
  protected override RdDiagramCreationSource Source => RdDiagramCreationSource.SOLUTION_EXPLORER;
}
