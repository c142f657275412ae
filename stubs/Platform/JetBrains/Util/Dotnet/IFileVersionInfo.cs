// Stand-in for the vendor platform's IFileVersionInfo: the version resource of a file.
namespace JetBrains.Util.Dotnet
{
  public interface IFileVersionInfo
  {
    string FileVersion { get; }
    string ProductVersion { get; }
  }
}
