/*
 * Kind of host process, with NotSpecified as the zero default.
 */
namespace JetBrains.AvaloniaExternal.Host;

public enum HostProcess
{
  NotSpecified = 0,
  Rider = 1,
  VisualStudio = 2
}
