/*
 * Declares the settings key that stores the MSTest Visual Studio root folder, described through
 * resource strings.
 */
using JetBrains.Application.Settings;
using JetBrains.ProjectModel.Settings.Schema;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.UI.RichText;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.UnitTesting.MSTest
{
  [SettingsKey(typeof(HierarchySettings), typeof(Strings), nameof(Strings.RiderUnitTestMsTestSettingDescription))]
  public class RiderUnitTestMsTestOptions
  {
    /// <summary>
    /// Stored as a plain string; the options page binds to it, and the agent info provider turns it
    /// into a path with FileSystemPath.Parse.
    /// </summary>
    [SettingsEntry("", typeof(Strings), nameof(Strings.VisualStudioRootFolderSettingDescription))] 
    public string VisualStudioRootFolder;
  }
}
