/*
 * Usage-view context-menu entry point for the type dependency diagram. It shares the text key and
 * themed icon with the other entry-point actions. Only Source is overridden, reporting USAGE_VIEW,
 * so everything else comes from ShowTypeDependencyDiagramAction.
 */
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.IDE.UI.Extensions;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.ExternalSources;
using JetBrains.MelbeTra.Feature.Services.ExternalSources.SolutionExplorer;
using JetBrains.MelbeTra.Feature.Services.Resources;
using JetBrains.MelbeTra.Features.Intellisense.References.UsageSearch;
using JetBrains.Rider.Backend.Features.Solution;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.UI.Icons;
using JetBrains.UsageStatistics;

namespace JetBrains.Rider.Backend.Features.Diagrams.TypeDiagram.EntryPoints;

[Action(typeof(Strings), "ShowTypeDependencyDiagramActionText",
  Icon = typeof(FeaturesEnvironmentThemedIcons.TypeLayoutAlt))]
public class ShowTypeDependencyDiagramUsageViewContextMenuAction : ShowTypeDependencyDiagramAction
{
  /// <summary>
  /// Tags diagrams opened from this menu with the usage view as their source.
  /// </summary>
  protected override RdDiagramCreationSource Source => RdDiagramCreationSource.USAGE_VIEW;
}
