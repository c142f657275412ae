// Stand-in for the vendor platform's EditorConfigOptionsExporter: exports a solution's formatting and code
// style settings as EditorConfig properties. Those properties are the code model's formatters', which
// this host does not hold: there is nothing to export, nor a config file to open in the options dialog.
using JetBrains.Application;
using JetBrains.Application.Settings;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.EditorConfig
{
  [ShellComponent]
  public class EditorConfigOptionsExporter
  {
    public void ExportAll(ISolution solution, IContextBoundSettingsStore settingsStore, string additionalExport) { }

    public void EditConfigFileInOptionsDialog(System.Func<JetBrains.Lifetimes.Lifetime, JetBrains.Application.DataContext.DataContexts, JetBrains.Application.DataContext.IDataContext> getContext) { }
  }
}
