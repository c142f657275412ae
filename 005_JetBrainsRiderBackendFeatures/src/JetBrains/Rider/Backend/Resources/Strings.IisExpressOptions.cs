/*
 * Exposes the IIS Express options page's localized strings as static properties of the partial
 * Strings class, and each property looks its text up by key every time it is read. Passing null as
 * the culture makes ResourceManager use the thread's current UI culture, so a property read after
 * that culture changes returns the new language's text.
 */
namespace JetBrains.Rider.Backend.Resources
{
  /// <summary>
  /// The keys of Strings that the IIS Express options page reads and that no other piece of the class
  /// holds.
  /// </summary>
  public static partial class Strings
  {
    /// <summary>
    /// The key string must match the resource entry exactly. The property name only mirrors it, so
    /// renaming the property alone keeps lookups working, while editing the literal breaks them.
    /// </summary>
    public static string IISExpressIsNotInstalledToInstallIIS_WarningTextWithLink_Text => ResourceManager.GetString("IISExpressIsNotInstalledToInstallIIS_WarningTextWithLink_Text", null);
    public static string DownloadIISExpress_WarningTextWithLink_Text => ResourceManager.GetString("DownloadIISExpress_WarningTextWithLink_Text", null);
    public static string ASPNETCoreModuleIsNotInstalledToInstall_WarningTextWithLink_Text => ResourceManager.GetString("ASPNETCoreModuleIsNotInstalledToInstall_WarningTextWithLink_Text", null);
    public static string IISHostingDocumentation_WarningTextWithLink_Text => ResourceManager.GetString("IISHostingDocumentation_WarningTextWithLink_Text", null);
    public static string IISExpress32Bit_Header_Text => ResourceManager.GetString("IISExpress32Bit_Header_Text", null);
    public static string IISExpressRootFolder_Text_Text => ResourceManager.GetString("IISExpressRootFolder_Text_Text", null);
    public static string ASPNETCoreModule_Text_Text => ResourceManager.GetString("ASPNETCoreModule_Text_Text", null);
    public static string ASPNETCoreModulePathFor32BitIISExpress_FileChooserOption_ToolTip => ResourceManager.GetString("ASPNETCoreModulePathFor32BitIISExpress_FileChooserOption_ToolTip", null);
    public static string IISExpress64Bit_Header_Text => ResourceManager.GetString("IISExpress64Bit_Header_Text", null);
    public static string ASPNETCoreModulePathFor64BitIISExpress_FileChooserOption_ToolTip => ResourceManager.GetString("ASPNETCoreModulePathFor64BitIISExpress_FileChooserOption_ToolTip", null);
  }
}
