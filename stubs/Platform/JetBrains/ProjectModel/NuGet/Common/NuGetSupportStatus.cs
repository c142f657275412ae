// Stand-in for the vendor platform's NuGetSupportStatus: whether the product's own restore supports
// the solution's toolset.
namespace JetBrains.ProjectModel.NuGet.Common
{
  public abstract class NuGetSupportStatus
  {
    public abstract bool IsEmbeddedRestoreFullySupported();
  }
}
