// Stand-in for the vendor platform's settings logger: the settings log is the program's log.
using JetBrains.Application.Parts;
using JetBrains.Util;

namespace JetBrains.Application.Settings.Logging
{
  [ShellComponent]
  public class SettingsLogger : ISettingsLogger
  {
    public ILogger Logger { get; } = JetBrains.Util.Logging.Logger.GetLogger<SettingsLogger>();
  }
}
