/*
 * Supplies the gutter menu for a function app method: a Run item and a Debug item, each labelled
 * with the function name. Choosing an item calls the Azure Functions host component with the
 * project file location and that name. Derived classes choose only the icon. A marker without a
 * project produces an empty menu and a logged error.
 */
using System.Collections.Generic;
using JetBrains.Application.I18n;
using JetBrains.Application.UI.Controls.BulbMenu.Anchors;
using JetBrains.Application.UI.Controls.BulbMenu.Items;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.AzureFunctions.FunctionApp;
using JetBrains.Rider.Backend.Features.AzureFunctions.Rd;
using JetBrains.Rider.Backend.Features.RunMarkers;
using JetBrains.Rider.Backend.Resources;
using JetBrains.TextControl.DocumentMarkup;
using JetBrains.UI.Icons;
using JetBrains.UI.RichText;
using JetBrains.UI.ThemedIcons;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.AzureFunctions.RunMarkers;

/// <summary>
/// Gutter mark of a function app's method: its menu runs or debugs the function app with this
/// function, through the IDE.
/// </summary>
internal abstract class AzureFunctionsRunMarkerGutterMark : RunMarkerGutterMarkBase<RunMarkerHighlighting>
{
  protected AzureFunctionsRunMarkerGutterMark(IconId iconId) : base(iconId)
  {
  }

  /// <summary>
  /// Being an iterator, this runs nothing, not even the null check or the logging, until the menu
  /// enumerates it.
  /// </summary>
  protected override IEnumerable<BulbMenuItem> GetBulbMenuItems(ISolution solution, RunMarkerHighlighting runMarker,
    IHighlighter highlighter)
  {
    var project = runMarker.Project;
    // Logging and yielding no items keeps the menu from offering an action that has no project to
    // run.
    if (project == null)
    {
      OurLogger.Error($"Project is null. AttributeId: {highlighter.AttributeId}");
      yield break;
    }

    // Fetched once per menu build; both items' actions capture this host together with the project
    // and function name.
    var host = solution.GetComponent<AzureFunctionsRdHost>();
    var functionName = FunctionAppMethod.GetFunctionName(runMarker.Method);
    yield return new BulbMenuItem(new ExecutableItem(() => host.RunFunctionApp(project.ProjectFileLocation, functionName)),
      RichText.Format(Strings.AzureFunctionsGutterMark_Run_Text, functionName.NON_LOCALIZABLE()),
      RunMarkersThemedIcons.RunThis.Id, BulbMenuAnchors.PermanentItem);
    yield return new BulbMenuItem(new ExecutableItem(() => host.DebugFunctionApp(project.ProjectFileLocation, functionName)),
      RichText.Format(Strings.AzureFunctionsGutterMark_Debug_Text, functionName.NON_LOCALIZABLE()),
      RunMarkersThemedIcons.DebugThis.Id, BulbMenuAnchors.PermanentItem);
  }
}
