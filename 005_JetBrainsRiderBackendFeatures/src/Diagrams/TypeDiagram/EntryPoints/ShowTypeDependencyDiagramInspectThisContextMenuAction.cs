/*
 * Menu action for the type dependency diagram, opened from the inspect-this context menu. It takes
 * its text from the Strings resource key and uses the themed type-layout icon. The only member it
 * overrides is Source, which reports INSPECT_THIS as where the diagram was created.
 */
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.IDE.UI.Extensions;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.ExternalSources;
using JetBrains.MelbeTra.Feature.Services.ExternalSources.SolutionExplorer;
using JetBrains.MelbeTra.Feature.Services.Resources;
using JetBrains.MelbeTra.Features.Inspections.QuickFixAndExceptionDescriptionCommon;
using JetBrains.Rider.Backend.Features.Solution;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.UI.Icons;
using JetBrains.UsageStatistics;

namespace JetBrains.Rider.Backend.Features.Diagrams.TypeDiagram.EntryPoints;

[Action(typeof(Strings), "ShowTypeDependencyDiagramActionText",
  Icon = typeof(FeaturesEnvironmentThemedIcons.TypeLayoutAlt))]
public class ShowTypeDependencyDiagramInspectThisContextMenuAction : ShowTypeDependencyDiagramAction
{
  /// <summary>
  /// This value is the only difference from the other two entry-point actions sharing the same text
  /// and icon.
  /// </summary>
  protected override RdDiagramCreationSource Source => RdDiagramCreationSource.INSPECT_THIS;
}
