/*
 * Gives the Xcode sync its texts as static properties on the shared partial Strings class. Each
 * property is a thin wrapper that asks the class's ResourceManager for the key of the same name,
 * with a null culture. No field stores a result, so every read goes back to the resources and
 * picks up the current UI culture. The properties need no order of calls and no setup beyond that
 * ResourceManager being available.
 */
namespace JetBrains.Rider.Backend.Resources
{
  /// <summary>
  /// The keys of Strings that the Xcode project sync reads and that no other piece of the class holds.
  /// </summary>
  public static partial class Strings
  {
    /// <summary>
    /// When the current culture's resources lack the key, the lookup falls back to parent cultures
    /// and then to the neutral set. It returns null only if none of them holds the key.
    /// </summary>
    public static string AnalyzingChanges_Text => ResourceManager.GetString("AnalyzingChanges_Text", null);
    public static string CanNotFindPlatformProjectFolderPlatforms_Text => ResourceManager.GetString("CanNotFindPlatformProjectFolderPlatforms_Text", null);
    public static string ContentFileWasChangedAndWillBeSynced_Text => ResourceManager.GetString("ContentFileWasChangedAndWillBeSynced_Text", null);
    public static string ContentFileWasCreatedAndWillBeSynced_Text => ResourceManager.GetString("ContentFileWasCreatedAndWillBeSynced_Text", null);
    public static string CreatingProject_Text => ResourceManager.GetString("CreatingProject_Text", null);
    public static string ErrorDuringGenerationActionsOutlets_Text => ResourceManager.GetString("ErrorDuringGenerationActionsOutlets_Text", null);
    public static string FileWasAddedToTheProject_Text => ResourceManager.GetString("FileWasAddedToTheProject_Text", null);
    public static string FileWasNotChangedSinceLastSync_Text => ResourceManager.GetString("FileWasNotChangedSinceLastSync_Text", null);
    public static string FileWasUpdated_Text => ResourceManager.GetString("FileWasUpdated_Text", null);
    /// <summary>
    /// Keys with a double underscore are looked up exactly as written, underscores included. The
    /// property name carries the same underscores, and only this string ties the two together.
    /// </summary>
    public static string ImportChangesFromXcodeInto__Caption => ResourceManager.GetString("ImportChangesFromXcodeInto__Caption", null);
    public static string InitTypeSystem_Text => ResourceManager.GetString("InitTypeSystem_Text", null);
    public static string SavingAllDocumentsInXcode_Text => ResourceManager.GetString("SavingAllDocumentsInXcode_Text", null);
    public static string ScanningForNSObjectTypes_Text => ResourceManager.GetString("ScanningForNSObjectTypes_Text", null);
    public static string SyncChangesFromXcodeProject_Caption => ResourceManager.GetString("SyncChangesFromXcodeProject_Caption", null);
    public static string SyncFinished_Sec_Caption => ResourceManager.GetString("SyncFinished_Sec_Caption", null);
    public static string SyncingContentItems_Text => ResourceManager.GetString("SyncingContentItems_Text", null);
    public static string SyncingTypes_Text => ResourceManager.GetString("SyncingTypes_Text", null);
    public static string TypeFileWasChangedAndWillBeSyncedWith_Text => ResourceManager.GetString("TypeFileWasChangedAndWillBeSyncedWith_Text", null);
    public static string TypeFileWasCreatedAndWillBeSyncedWith_Text => ResourceManager.GetString("TypeFileWasCreatedAndWillBeSyncedWith_Text", null);
    public static string TypeWasNotChangedSinceLastSync_Text => ResourceManager.GetString("TypeWasNotChangedSinceLastSync_Text", null);
    public static string UnableToCreateFolder__Text => ResourceManager.GetString("UnableToCreateFolder__Text", null);
    /// <summary>
    /// This key and the one on the next line share a prefix but are separate resource entries, and
    /// each property reads only its own.
    /// </summary>
    public static string UnableToFindTheBaseType_ForType__Text => ResourceManager.GetString("UnableToFindTheBaseType_ForType__Text", null);
    public static string UnableToFindTheBaseType__Text => ResourceManager.GetString("UnableToFindTheBaseType__Text", null);
    public static string UnableToFindTheCLITypeFor__Text => ResourceManager.GetString("UnableToFindTheCLITypeFor__Text", null);
    public static string UnableToSyncContentItem__Text => ResourceManager.GetString("UnableToSyncContentItem__Text", null);
    public static string UnableToSyncType__Text => ResourceManager.GetString("UnableToSyncType__Text", null);
    public static string UnableToSyncXcodeProject__Text => ResourceManager.GetString("UnableToSyncXcodeProject__Text", null);
    public static string UpdateFromXCodeWasSkippedApplication_Caption => ResourceManager.GetString("UpdateFromXCodeWasSkippedApplication_Caption", null);
    /// <summary>
    /// Unlike its neighbours, this key has no suffix, and the property name matches it as it
    /// stands.
    /// </summary>
    public static string UpdateXCodePropertyInProjectFile => ResourceManager.GetString("UpdateXCodePropertyInProjectFile", null);
    public static string Writing__Text => ResourceManager.GetString("Writing__Text", null);
    public static string XCodeProjectFileWasChangedAndWillBeSynced_Text => ResourceManager.GetString("XCodeProjectFileWasChangedAndWillBeSynced_Text", null);
    /// <summary>
    /// Adding a text to this part takes both a property here and a resource entry with the same
    /// name; without the entry, the new property returns null.
    /// </summary>
    public static string XcodeWasClosedStopSyncing_Caption => ResourceManager.GetString("XcodeWasClosedStopSyncing_Caption", null);
  }
}
