namespace JetBrains.Rider.Backend.Resources
{
  /// <summary>
  /// The keys of Strings that the archives' dialogs of the mobile platforms read and that no other
  /// piece of the class holds.
  /// </summary>
  public static partial class Strings
  {
    public static string Cancel_Text => ResourceManager.GetString("Cancel_Text", null);
    public static string Back_Text => ResourceManager.GetString("Back_Text", null);
  }
}
