/*
 * Supplies the captions, labels, tooltips and error texts that the archive dialogs of the mobile
 * platforms read, with one static property per resource key. Every property forwards to
 * ResourceManager.GetString with a null culture, so nothing is cached here and each read resolves
 * against the current UI culture. That lookup falls back from a specific culture such as de-DE to
 * de and then to the neutral resources. All pieces of Strings form one class, so a property name
 * used here cannot be declared again in another piece without a compile error.
 */
namespace JetBrains.Rider.Backend.Resources
{
  /// <summary>
  /// The keys of Strings that the archives' dialogs of the mobile platforms read and that no other
  /// piece of the class holds.
  /// </summary>
  public static partial class Strings
  {
    /// <summary>
    /// Generic names such as Cancel_Text and Back_Text exist once in the whole partial class. Any
    /// other dialog that needs the same text reads this property, because declaring its own would
    /// clash.
    /// </summary>
    public static string Cancel_Text => ResourceManager.GetString("Cancel_Text", null);
    public static string Back_Text => ResourceManager.GetString("Back_Text", null);
    public static string AdditionalData_Text => ResourceManager.GetString("AdditionalData_Text", null);
    public static string Alias_Text => ResourceManager.GetString("Alias_Text", null);
    public static string AppsCannotBeArchivedWithThisProject_Caption => ResourceManager.GetString("AppsCannotBeArchivedWithThisProject_Caption", null);
    /// <summary>
    /// The four ArchiveForPublishIsFailed keys share a prefix, but each is a separate entry.
    /// Nothing here chooses between them, so which one is shown is decided where it is read.
    /// </summary>
    public static string ArchiveForPublishIsFailed_AuthorizeForArchiveDirectoryFailed_Text => ResourceManager.GetString("ArchiveForPublishIsFailed_AuthorizeForArchiveDirectoryFailed_Text", null);
    public static string ArchiveForPublishIsFailed_BuildAndArchiveFailed_Text => ResourceManager.GetString("ArchiveForPublishIsFailed_BuildAndArchiveFailed_Text", null);
    public static string ArchiveForPublishIsFailed_BuildFailed_Text => ResourceManager.GetString("ArchiveForPublishIsFailed_BuildFailed_Text", null);
    public static string ArchiveForPublishIsFailed_SignFailed_Text => ResourceManager.GetString("ArchiveForPublishIsFailed_SignFailed_Text", null);
    public static string ArchivesBrowser_Caption => ResourceManager.GetString("ArchivesBrowser_Caption", null);
    public static string BackToArchives_Text => ResourceManager.GetString("BackToArchives_Text", null);
    public static string City_Text => ResourceManager.GetString("City_Text", null);
    public static string Country2CharactersCode_Text => ResourceManager.GetString("Country2CharactersCode_Text", null);
    public static string CreateANewKey_Button_ToolTip => ResourceManager.GetString("CreateANewKey_Button_ToolTip", null);
    public static string CreateNewCertificate_Caption => ResourceManager.GetString("CreateNewCertificate_Caption", null);
    public static string CreationDate_Text => ResourceManager.GetString("CreationDate_Text", null);
    public static string EnterAtLeastOneOfTheFollowing_Text => ResourceManager.GetString("EnterAtLeastOneOfTheFollowing_Text", null);
    public static string EnterSignPassword_Caption => ResourceManager.GetString("EnterSignPassword_Caption", null);
    public static string Finish_Text => ResourceManager.GetString("Finish_Text", null);
    public static string FirstAndLastName_Text => ResourceManager.GetString("FirstAndLastName_Text", null);
    public static string Identifier_Text => ResourceManager.GetString("Identifier_Text", null);
    public static string LoadingSigningKeys_Text => ResourceManager.GetString("LoadingSigningKeys_Text", null);
    public static string Location_Text => ResourceManager.GetString("Location_Text", null);
    public static string Organisation_Text => ResourceManager.GetString("Organisation_Text", null);
    public static string OrganisationalUnit_Text => ResourceManager.GetString("OrganisationalUnit_Text", null);
    public static string PasswordConfirm_Text => ResourceManager.GetString("PasswordConfirm_Text", null);
    /// <summary>
    /// The number six appears only in the key. No property here checks a password's length, so a
    /// change to such a rule does not update this text.
    /// </summary>
    public static string PasswordShouldNotBeLessThan6Characters_Text => ResourceManager.GetString("PasswordShouldNotBeLessThan6Characters_Text", null);
    public static string Password_Text => ResourceManager.GetString("Password_Text", null);
    public static string PasswordsMustMatch_Text => ResourceManager.GetString("PasswordsMustMatch_Text", null);
    public static string ProcessKeys_Text => ResourceManager.GetString("ProcessKeys_Text", null);
    public static string PublishOptions_Text => ResourceManager.GetString("PublishOptions_Text", null);
    /// <summary>
    /// Keys with a doubled underscore, such as Publish__Text and Remove__FromDisk_Text, and the
    /// keys at the end that start with an underscore are passed through unchanged. The resource
    /// entries must carry the same underscores.
    /// </summary>
    public static string Publish__Text => ResourceManager.GetString("Publish__Text", null);
    public static string Remove_Caption => ResourceManager.GetString("Remove_Caption", null);
    public static string Remove__FromDisk_Text => ResourceManager.GetString("Remove__FromDisk_Text", null);
    public static string SignAndPublish_Text => ResourceManager.GetString("SignAndPublish_Text", null);
    public static string SigningCertificateData_Text => ResourceManager.GetString("SigningCertificateData_Text", null);
    public static string Signing_Text => ResourceManager.GetString("Signing_Text", null);
    public static string State_Text => ResourceManager.GetString("State_Text", null);
    public static string ThereIsNoKeyToSignSelected_Text => ResourceManager.GetString("ThereIsNoKeyToSignSelected_Text", null);
    public static string UnableToCreateCertificate_Caption => ResourceManager.GetString("UnableToCreateCertificate_Caption", null);
    public static string ValidityYears_Text => ResourceManager.GetString("ValidityYears_Text", null);
    public static string Version_Text => ResourceManager.GetString("Version_Text", null);
    /// <summary>
    /// When a key is absent from every culture's resources, GetString returns null rather than
    /// throwing, so readers of these properties may receive null.
    /// </summary>
    public static string _AlreadySignedWith_Keystore_Text => ResourceManager.GetString("_AlreadySignedWith_Keystore_Text", null);
    public static string _Password_Text => ResourceManager.GetString("_Password_Text", null);
  }
}
