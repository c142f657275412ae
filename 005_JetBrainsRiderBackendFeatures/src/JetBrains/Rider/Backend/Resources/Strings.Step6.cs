namespace JetBrains.Rider.Backend.Resources
{
  /// <summary>
  /// The keys of Strings that the files of the mobile platforms (the sixth build step) read and that
  /// no other piece of the class holds.
  /// </summary>
  public static partial class Strings
  {
    public static string XCodeInstallation_Presentation_Default_Text => ResourceManager.GetString("XCodeInstallation_Presentation_Default_Text", null);
    public static string XCodeInstallation_Presentation_Unknown_Text => ResourceManager.GetString("XCodeInstallation_Presentation_Unknown_Text", null);
    public static string XCodeInstallation_Presentation_Missing_Text => ResourceManager.GetString("XCodeInstallation_Presentation_Missing_Text", null);
    public static string ApplicationContainer_Text => ResourceManager.GetString("ApplicationContainer_Text", null);
  }
}
