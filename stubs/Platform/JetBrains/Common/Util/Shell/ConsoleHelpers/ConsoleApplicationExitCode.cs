// Stand-in for the vendor platform's ConsoleApplicationExitCode: the exit code that a console
// program's components ask it to end with, if any.
namespace JetBrains.Common.Util.Shell.ConsoleHelpers
{
  public sealed class ConsoleApplicationExitCode
  {
    public int? ExitCode { get; set; }
  }
}
