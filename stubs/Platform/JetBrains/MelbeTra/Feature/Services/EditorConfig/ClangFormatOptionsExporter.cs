// Stand-in for the vendor platform's ClangFormatOptionsExporter: exports a solution's C++ formatting
// settings as a clang-format file. The C++ formatter is the code model's, which this host does not hold:
// there is nothing to export.
using JetBrains.Application;
using JetBrains.Application.Settings;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.EditorConfig
{
  [ShellComponent]
  public class ClangFormatOptionsExporter
  {
    public void ExportAll(ISolution solution, IContextBoundSettingsStore settingsStore, string additionalExport) { }
  }
}
