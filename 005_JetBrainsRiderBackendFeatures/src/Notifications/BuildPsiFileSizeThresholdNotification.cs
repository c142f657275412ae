/*
 * Shows a panel on every open C# editor whose text is at least as long as the C# size threshold
 * read from settings, and the panel offers a link that clears that setting. The threshold is read
 * once, here, so later changes to the setting do not update the filter. The panel is built lazily
 * on the first match and lives on a nested lifetime that the reset link ends, which removes it
 * from all editors and stops it reaching new ones.
 */
using System;
using System.Linq;
using JetBrains.Application.Settings;
using JetBrains.Application.Settings.EntryPoints;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.ProjectModel.Settings.Store;
using JetBrains.MelbeTra.Features.Inspections.Bookmarks.NumberedBookmarks;
using JetBrains.MelbeTra.Psi.PerformanceThreshold.Settings;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Notifications;

[SolutionComponent]
public class BuildPsiFileSizeThresholdNotification
{
  public BuildPsiFileSizeThresholdNotification(Lifetime lifetime, ISolution solution, ISettingsStore store, SolutionSettings solutionSettings,
    NotificationPanelHost? notificationPanelHost = null)
  {
    // The host is an optional dependency; without it there is nowhere to show the panel, so
    // nothing is set up.
    if (notificationPanelHost == null)
      return;

    var boundStore = store.BindToContextTransient(ContextRange.Smart(solution.ToDataContext()));
    var threshold = boundStore.GetIndexedValue(
      PerformanceThresholdSettingsAccessor.BuildPsiFileSizeThreshold, "CSHARP", null);
    // A zero threshold is treated as off, and no panel is registered.
    if (threshold == 0)
      return;
    
    var def = lifetime.CreateNested();
    var lt = def.Lifetime;

    var panel = new Lazy<NotificationPanel>(() =>
    {
      var hyperlinks = new LocalList<INotificationPanelHyperlink>();
      hyperlinks.Add(new NotificationPanelCallbackHyperlink(lt, "Reset the setting",
        false, () =>
        {
          // Removes the value from the application-wide, solution-shared and solution-personal
          // layers, then ends the nested lifetime so the panel disappears everywhere.
          store.BindToContextTransient(ContextRange.ApplicationWide).RemoveIndexedValue(
            PerformanceThresholdSettingsAccessor.BuildPsiFileSizeThreshold, "CSHARP", null);
          solutionSettings.BindForWritingToSolutionShared().RemoveIndexedValue(
            PerformanceThresholdSettingsAccessor.BuildPsiFileSizeThreshold, "CSHARP", null);
          solutionSettings.BindForWritingToSolutionPersonal().RemoveIndexedValue(
            PerformanceThresholdSettingsAccessor.BuildPsiFileSizeThreshold, "CSHARP", null);
          def.Terminate();
        }));

      return new NotificationPanel("BuildPsiFileSizeThreshold setting prevents analysis for big C# files.",
        nameof(BuildPsiFileSizeThresholdNotification), hyperlinks.ToArray());
    });

    notificationPanelHost.ShowNotificationForAllOpenedWithFilter(lt, panel, textControl =>
    {
      var projectFile = textControl.ToProjectFile(solution);
      if (projectFile == null)
        return false;

      if (!projectFile.LanguageType.Is<CSharpProjectFileType>())
        return false;

      // Example: with a threshold of 100000, a 150000-character C# file shows the panel and a
      // 99999-character one does not.
      return textControl.Document.GetTextLength() >= threshold;
    });
  }
}
