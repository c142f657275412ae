/*
 * Maps each property to one resource key and reads its text through the class's shared
 * ResourceManager whenever the property is read, so this part adds lookups and keeps no state of
 * its own. The culture passed is null, so ResourceManager uses the current UI culture and falls
 * back through parent cultures to the neutral resources.
 */
namespace JetBrains.Rider.Backend.Resources
{
  /// <summary>
  /// The keys of Strings that the files of the shell, its settings and diagnostics read and that no
  /// other piece of the class holds.
  /// </summary>
  public static partial class Strings
  {
    /// <summary>
    /// Every property here is an expression body with no backing field, so each read runs a fresh
    /// lookup. Callers see a culture change on their next read, and a key that no resource set
    /// holds yields null rather than an exception.
    /// </summary>
    public static string WaitForFileSystemTrackerSync_Text => ResourceManager.GetString("WaitForFileSystemTrackerSync_Text", null);
    /// <summary>
    /// The quoted key must match the resource name exactly, because the lookup is case-sensitive by
    /// default. Renaming a property alone leaves its lookup working, but editing the quoted key
    /// breaks it.
    /// </summary>
    public static string SelectFolderDialogTitle => ResourceManager.GetString("SelectFolderDialogTitle", null);
    public static string SelectFileDialogTitle => ResourceManager.GetString("SelectFileDialogTitle", null);
    public static string SelectFolderOrFileDialogTitle => ResourceManager.GetString("SelectFolderOrFileDialogTitle", null);
    public static string ExportSettings_Text => ResourceManager.GetString("ExportSettings_Text", null);
    public static string ImportSettings_Text => ResourceManager.GetString("ImportSettings_Text", null);
    public static string GettingExportableCategories_Text => ResourceManager.GetString("GettingExportableCategories_Text", null);
    public static string EnterURIPath_Caption => ResourceManager.GetString("EnterURIPath_Caption", null);
    public static string URI_Text => ResourceManager.GetString("URI_Text", null);
    public static string SelectFilesDialogTitle => ResourceManager.GetString("SelectFilesDialogTitle", null);
    public static string ReadSettingsFromEditorconfigProject_Text => ResourceManager.GetString("ReadSettingsFromEditorconfigProject_Text", null);
    public static string DockShowBuildProgressInMacOSDock_Text => ResourceManager.GetString("DockShowBuildProgressInMacOSDock_Text", null);
    public static string GeneratedFileMasks_Caption => ResourceManager.GetString("GeneratedFileMasks_Caption", null);
    public static string GeneratedCodeRegions_Caption => ResourceManager.GetString("GeneratedCodeRegions_Caption", null);
    public static string GeneratedFilesAndDirectories_Caption => ResourceManager.GetString("GeneratedFilesAndDirectories_Caption", null);
    public static string Root_Text => ResourceManager.GetString("Root_Text", null);
    public static string Close_Text => ResourceManager.GetString("Close_Text", null);
    public static string Disable_Text => ResourceManager.GetString("Disable_Text", null);
    public static string Configure_Text => ResourceManager.GetString("Configure_Text", null);
    public static string RiderDetectsNamingConventionsInOpened_Text => ResourceManager.GetString("RiderDetectsNamingConventionsInOpened_Text", null);
  }
}
