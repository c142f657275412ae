/*
 * Registers the AndroidJavaLibrary and AndroidAarLibrary build actions as item types in the
 * MSBuild project scheme.
 */
using JetBrains.Application;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;

namespace JetBrains.Rider.Backend.Features.Xamarin
{
  [ShellComponent]
  public class XamarinAndroidProjectSchemeProvider : IMsBuildProjectSchemeProvider
  {
    /// <summary>
    /// GetOrCreate returns a build action for the name, and this shared field is what BuildScheme
    /// registers.
    /// </summary>
    public static readonly BuildAction AndroidJavaLibrary = BuildAction.GetOrCreate("AndroidJavaLibrary");
    public static readonly BuildAction AndroidAarLibrary = BuildAction.GetOrCreate("AndroidAarLibrary");

    public void BuildScheme(MsBuildProjectScheme scheme)
    {
      scheme.RegisterItem(AndroidJavaLibrary.Value);
      scheme.RegisterItem(AndroidAarLibrary.Value);
    }
  }
}
