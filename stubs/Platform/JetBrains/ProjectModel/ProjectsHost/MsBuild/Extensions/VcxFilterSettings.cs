// Stand-in for the vendor platform's settings of C++ project filters in the solution view.
using JetBrains.Application.Settings;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild.Extensions
{
  [SettingsKey(typeof(object), "Filters of C++ projects")]
  public class VcxFilterSettings
  {
    [SettingsEntry(false, "Show the filters of C++ projects")]
    public bool UseFilters;
  }
}
