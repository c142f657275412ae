/*
 * Builds the session and runner log folder paths under the logger's log folder, for example
 * LogFolderPath/UnitTestLogs/Sessions. It only combines paths and does not create them.
 */
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.UnitTesting
{
  public static class RiderUnitTestLogConstants
  {
    private const string ROOT_LOG_FOLDER = "UnitTestLogs";
    private const string SESSION_LOG_FOLDER = "Sessions";
    private const string RUNNER_LOG_FOLDER = "Runners";

    public static FileSystemPath GetSessionLogFolder()
    {
      return Logger.LogFolderPath / ROOT_LOG_FOLDER / SESSION_LOG_FOLDER;
    }

    public static FileSystemPath GetRunnerLogFolder()
    {
      return Logger.LogFolderPath / ROOT_LOG_FOLDER / RUNNER_LOG_FOLDER;
    }
  }
}
