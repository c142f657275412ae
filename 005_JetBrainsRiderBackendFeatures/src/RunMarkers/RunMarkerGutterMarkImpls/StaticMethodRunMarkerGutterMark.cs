/*
 * Builds the bulb menu for a static method's gutter run marker. The method's qualified name is the
 * key: existing "DotNetStaticMethod" configurations with that name each become a run item. Then
 * every template of that type whose executor has no such configuration becomes an item that
 * creates and runs a new configuration. The shared logic takes its default icon as a parameter,
 * and the override passes this mark's IconId.
 */
using System.Collections.Generic;
using JetBrains.Application.I18n;
using JetBrains.Application.UI.Controls.BulbMenu.Anchors;
using JetBrains.Application.UI.Controls.BulbMenu.Items;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.RunConfiguration;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Psi;
using JetBrains.TextControl.DocumentMarkup;
using JetBrains.UI.Icons;
using JetBrains.UI.RichText;
using JetBrains.UI.ThemedIcons;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.RunMarkers.RunMarkerGutterMarkImpls
{
  public class StaticMethodRunMarkerGutterMark : RunMarkerGutterMarkBase<RunMarkerHighlighting>
  {
    public StaticMethodRunMarkerGutterMark() : base(RunMarkersThemedIcons.RunActions.Id)
    {
    }

    protected override IEnumerable<BulbMenuItem> GetBulbMenuItems(ISolution solution, RunMarkerHighlighting runMarker,
      IHighlighter highlighter)
    {
      return GetRunStaticMethodItems(solution, runMarker, highlighter, IconId);
    }

    internal static IEnumerable<BulbMenuItem> GetRunStaticMethodItems(ISolution solution,
      RunMarkerHighlighting runMarker, IHighlighter highlighter, IconId defaultIconId)
    {
      var project = runMarker.Project;
      // A missing project is logged with the highlighter's attribute id, and the menu is left
      // empty, dropping even the existing configurations.
      if (project == null)
      {
        OurLogger.Error($"Project is null. AttributeId: {highlighter.AttributeId}");
        yield break;
      }

      var configurationHost = solution.GetComponent<RunConfigurationHost>();
      // This qualified name is used as the match key for existing configurations, as the new
      // configuration's label, and as its method entry.
      var methodName =
        DeclaredElementPresenter.Format(runMarker.Method.PresentationLanguage,
          DeclaredElementPresenter.QUALIFIED_NAME_PRESENTER, runMarker.Method).Text;
      var configurationExistsForExecutor = new HashSet<string>();
      foreach (var configuration in configurationHost.AvailableConfigurations)
      {
        // A configuration must match on both name and type. Its executor id is then recorded so
        // the template loop won't offer a duplicate for that executor.
        if (configuration.Name == methodName && configuration.TypeId == "DotNetStaticMethod")
        {
          configurationExistsForExecutor.Add(configuration.Executor.Id);

          var icon = GetIcon(configuration.Executor, defaultIconId);
          yield return new BulbMenuItem(
            new ExecutableItem(() => configurationHost.Run(configuration)),
            new RichText((configuration.Executor.DisplayName + " '" + methodName + "'").TODO()), icon,
            BulbMenuAnchors.PermanentItem);
        }
      }

      if (configurationHost.AvailableTemplates.Count == 0)
        yield break;

      // Unlike file-based programs, there is no loop over runnable projects here: each qualifying
      // template yields exactly one item for the marker's project.
      foreach (var template in configurationHost.AvailableTemplates)
      {
        if (template.TypeId == "DotNetStaticMethod" &&
            !configurationExistsForExecutor.Contains(template.Executor.Id))
        {
          var templateEntries = new List<RunConfigurationTemplateEntry>();
          templateEntries.Add(new RunConfigurationTemplateEntry(RunConfigurationTemplateKey.Label,
            methodName));
          // The project path is written with forward slashes whatever the platform's separator is.
          templateEntries.Add(new RunConfigurationTemplateEntry(RunConfigurationTemplateKey.ProjectPath,
            project.ProjectFileLocation.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix)));
          templateEntries.Add(new RunConfigurationTemplateEntry(RunConfigurationTemplateKey.TargetFrameworkMoniker,
            runMarker.TargetFrameworkId.PresentableString));
          templateEntries.Add(new RunConfigurationTemplateEntry(
            RunConfigurationTemplateKey.StaticMethodNameWithContainingTypeName,
            methodName));

          var icon = GetIcon(template.Executor, defaultIconId);
          // The template entries list is captured by the lambda, so the RunConfigurationTemplate
          // is built only when the item is chosen.
          yield return new BulbMenuItem(
            new ExecutableItem(() => configurationHost.CreateAndRun(new RunConfigurationTemplate(template.Executor,
              template.TypeId, template.CompatibleRunnableProjectKinds, templateEntries))),
            RichText.Format(Resources.Strings.RunGutterMark_BulbMenuItem_CreateAndRun,
              template.Executor.DisplayName,
              methodName.NON_LOCALIZABLE()), icon, BulbMenuAnchors.PermanentItem);
        }
      }
    }
  }
}
