// Stand-in for the vendor platform's NuGetDisembowelMode: how the NuGet support takes packages apart.
namespace JetBrains.ProjectModel.NuGet
{
  public enum NuGetDisembowelMode
  {
    Legacy,
    Modern
  }
}
