namespace JetBrains.Rider.Backend.Resources
{
  /// <summary>
  /// The keys of Strings that the files of the shell, its settings and diagnostics (the first build
  /// step) read and that no other piece of the class holds.
  /// </summary>
  public static partial class Strings
  {
    public static string WaitForFileSystemTrackerSync_Text => ResourceManager.GetString("WaitForFileSystemTrackerSync_Text", null);
  }
}
