namespace JetBrains.Rider.Backend.Resources
{
  /// <summary>
  /// The keys of Strings that the files of NuGet, the problems view, the database and scaffolding
  /// support and the other folders of the seventh build step read and that no other piece of the
  /// class holds.
  /// </summary>
  public static partial class Strings
  {
    public static string Advisory_1 => ResourceManager.GetString("Advisory_1", null);
    public static string Checkmarx_advisory => ResourceManager.GetString("Checkmarx_advisory", null);
    public static string Checkmarx_advisory_1 => ResourceManager.GetString("Checkmarx_advisory_1", null);
  }
}
