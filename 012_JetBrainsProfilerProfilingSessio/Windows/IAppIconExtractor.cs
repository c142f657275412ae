using JetBrains.Util;

namespace JetBrains.Profiler.ProfilingSessions.Sessions
{
  /// <summary>
  /// Gives the icon of the application at a path, as the sessions show it (null when it has none).
  /// </summary>
  public interface IAppIconExtractor
  {
    System.Windows.Media.ImageSource GetAppIcon(FileSystemPath path);
  }
}
