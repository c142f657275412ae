// Stand-in for the vendor platform's IConfigurableSeverityChangeWindowProvider: shows the dialog that changes an inspection's
// severity.
using JetBrains.Application.UI.Components;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;
using JetBrains.TextControl;

namespace JetBrains.MelbeTra.Intentions.Options
{
  public interface IConfigurableSeverityChangeWindowProvider
  {
    void ShowSeverityWindow(HighlightingSettingsManager settingsManager, IPsiSourceFile sourceFile, string severityId, IUIApplicationSimple uiApplication, ISolution solution, ITextControl textControl);
  }
}
