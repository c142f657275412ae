/*
 * Adds one read-only property per resource key to the shared Strings class. Each getter passes its
 * own name as the key and a null culture, so the text comes from the current UI culture's
 * resources at the moment it is read.
 */
namespace JetBrains.Rider.Backend.Resources
{
  /// <summary>
  /// The keys of Strings that the files of unit testing and source links read and that no other
  /// piece of the class holds.
  /// </summary>
  public static partial class Strings
  {
    /// <summary>
    /// Nothing is cached at this level: two reads of the same property make two lookups, and they
    /// can return different text if the UI culture changed between them.
    /// </summary>
    public static string FormattedTestOutput_Text => ResourceManager.GetString("FormattedTestOutput_Text", null);
    public static string LastLaunchLog_Text => ResourceManager.GetString("LastLaunchLog_Text", null);
    public static string UnitTestSession_NoTestsRunInSession_Title => ResourceManager.GetString("UnitTestSession_NoTestsRunInSession_Title", null);
    public static string UnitTestSession_AllTestsHaveSameStatus_Title => ResourceManager.GetString("UnitTestSession_AllTestsHaveSameStatus_Title", null);
    public static string UnitTestSession_TestsHaveMixedStatuses_Title => ResourceManager.GetString("UnitTestSession_TestsHaveMixedStatuses_Title", null);
    /// <summary>
    /// The doubled suffix is part of both the property name and the key. Only the quoted key is
    /// used for the lookup, so the two must be kept identical when either one is edited.
    /// </summary>
    public static string ChooseTheIDEFolderInsideTheVisualStudio_Text_Text => ResourceManager.GetString("ChooseTheIDEFolderInsideTheVisualStudio_Text_Text", null);
    public static string ConfigureVisualStudioInstallationFolder_Text => ResourceManager.GetString("ConfigureVisualStudioInstallationFolder_Text", null);
    public static string InOrderToRunMSTestTestsRiderNeedsTo_Text_Text => ResourceManager.GetString("InOrderToRunMSTestTestsRiderNeedsTo_Text_Text", null);
    public static string MSTestAndVisualStudioIntegration_Header_Text => ResourceManager.GetString("MSTestAndVisualStudioIntegration_Header_Text", null);
    public static string RiderSourceLinkNotifications_Title_Text => ResourceManager.GetString("RiderSourceLinkNotifications_Title_Text", null);
    public static string RiderSourceLinkNotifications_CannotDownloadSource_Text => ResourceManager.GetString("RiderSourceLinkNotifications_CannotDownloadSource_Text", null);
    public static string Authenticate_Caption => ResourceManager.GetString("Authenticate_Caption", null);
  }
}
