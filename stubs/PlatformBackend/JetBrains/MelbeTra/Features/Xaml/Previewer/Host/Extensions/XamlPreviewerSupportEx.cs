// Stand-in for the vendor platform's checks of whether the XAML previewer can show a project's or a
// file's markup: a project that turns on the Windows UI framework; a file of such a project.
using JetBrains.MelbeTra.Features.Xaml.Previewer.Host.Sessions.Statuses;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Xaml.Impl.Util;
using JetBrains.ProjectModel;
using JetBrains.Rider.XamlPreviewer.Model;

namespace JetBrains.MelbeTra.Features.Xaml.Previewer.Host.Extensions
{
  public static class XamlPreviewerSupportEx
  {
    public static bool IsWpfPreviewSupported(this IProject project) =>
      (project.GetAllPossiblePlatforms() & XamlPlatform.WPF) != 0;

    /// <summary>The status that tells why the file cannot be previewed, or null when it can.</summary>
    public static NotSupportedStatus IsPreviewNotSupported(this IPsiSourceFile sourceFile, ISessionStatusFactory factory)
    {
      var project = sourceFile.GetProject();
      return project != null && project.IsWpfPreviewSupported() ? null : factory.GetStatusForNotSupportedProject();
    }
  }
}
