// Stand-in for the vendor platform's XamarinIOSModificator of the MSBuild host: the targets file
// that a project of the iOS platform imports.
namespace JetBrains.ProjectModel.ProjectsHost.MsBuild.Extensions
{
  public static class XamarinIOSModificator
  {
    public const string ImportName = "Xamarin.iOS.CSharp.targets";
  }
}
