namespace JetBrains.Rider.Backend.Resources
{
  /// <summary>
  /// The keys of Strings that the files of the project model, solution builder, web, Docker and
  /// the other folders of the third build step read and that no other piece of the class holds.
  /// </summary>
  public static partial class Strings
  {
    public static string ActiveRuntimeIsnTSelectedPleaseSelect_Text => ResourceManager.GetString("ActiveRuntimeIsnTSelectedPleaseSelect_Text", null);
    public static string IISExpressIsNotSupportedOnCurrentOperating_Text => ResourceManager.GetString("IISExpressIsNotSupportedOnCurrentOperating_Text", null);
    public static string IISExpressNotFoundToGetItPleaseVisit_Text => ResourceManager.GetString("IISExpressNotFoundToGetItPleaseVisit_Text", null);
    public static string RiderWasUnableToLocateTheXSPServerThat_Linux_Text => ResourceManager.GetString("RiderWasUnableToLocateTheXSPServerThat_Linux_Text", null);
    public static string RiderWasUnableToLocateTheXSPServerThat_Macos_Text => ResourceManager.GetString("RiderWasUnableToLocateTheXSPServerThat_Macos_Text", null);
    public static string Unknown___Text => ResourceManager.GetString("Unknown___Text", null);
    public static string InitializeDockerSupport_Text => ResourceManager.GetString("InitializeDockerSupport_Text", null);
    public static string _NUnlockDirectoryAndRestartRiderToFix_Text => ResourceManager.GetString("_NUnlockDirectoryAndRestartRiderToFix_Text", null);
    public static string IISExpressExecutable_NotFound_Text => ResourceManager.GetString("IISExpressExecutable_NotFound_Text", null);
    public static string ASPNETCoreIISModuleNotFound_Text => ResourceManager.GetString("ASPNETCoreIISModuleNotFound_Text", null);
    public static string CannotGenerateTheConfigurationFile_Text => ResourceManager.GetString("CannotGenerateTheConfigurationFile_Text", null);
  }
}
