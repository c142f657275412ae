// Stand-in for the vendor platform's ISettingsLogger: the log that settings operations write to.
using JetBrains.Util;

namespace JetBrains.Application.Settings.Logging
{
  public interface ISettingsLogger
  {
    ILogger Logger { get; }
  }
}
