// Stand-in for the vendor platform's NuGetFeaturesController: which NuGet features the product offers.
namespace JetBrains.ProjectModel.NuGet
{
  public class NuGetFeaturesController
  {
    public virtual bool FolderManagement => false;
    public virtual NuGetDisembowelMode Disembowel => NuGetDisembowelMode.Legacy;
  }
}
