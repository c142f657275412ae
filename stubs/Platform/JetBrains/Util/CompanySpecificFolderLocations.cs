// Stand-in for the vendor platform's CompanySpecificFolderLocations: the company's folder of
// temporary files under this machine's temporary folder.
namespace JetBrains.Util
{
  public static class CompanySpecificFolderLocations
  {
    public static FileSystemPath TempFolder => FileSystemPath.Parse(System.IO.Path.GetTempPath()) / "JetBrains";
  }
}
