namespace JetBrains.Rider.Backend.Resources
{
  /// <summary>
  /// The keys of Strings that the resx editor's host reads and that no other piece of the class holds.
  /// </summary>
  public static partial class Strings
  {
    public static string WaitingForCaches_Text => ResourceManager.GetString("WaitingForCaches_Text", null);
    public static string UnknownModel__Text => ResourceManager.GetString("UnknownModel__Text", null);
  }
}
