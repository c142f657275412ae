namespace JetBrains.Rider.Backend.Resources
{
  /// <summary>
  /// The keys of Strings that the files of the navigation and analysis features (the fourth build
  /// step) read and that no other piece of the class holds.
  /// </summary>
  public static partial class Strings
  {
    public static string SafeCode_Options_Settings_DefaultValuesName => ResourceManager.GetString("SafeCode_Options_Settings_DefaultValuesName", null);
    public static string SafeCode_Options_Settings_Description => ResourceManager.GetString("SafeCode_Options_Settings_Description", null);
    public static string SafeCode_Options_Settings_LicenseEntriesDescription => ResourceManager.GetString("SafeCode_Options_Settings_LicenseEntriesDescription", null);
  }
}
