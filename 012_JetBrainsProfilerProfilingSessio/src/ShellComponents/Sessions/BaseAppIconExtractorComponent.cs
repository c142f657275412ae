/*
 * Shell component whose GetAppIcon returns null for every path; the method is virtual, so derived
 * classes may override it.
 */
using JetBrains.Application;
using JetBrains.Profiler.ProfilingSessions.Sessions;
using JetBrains.Util;

namespace JetBrains.Profiler.ProfilingSessions.ShellComponents.Sessions
{
  [ShellComponent]
  public class BaseAppIconExtractorComponent : IAppIconExtractor
  {
    public virtual System.Windows.Media.ImageSource GetAppIcon(FileSystemPath path)
    {
      return null;
    }
  }
}
