// Stand-in for the vendor platform's ExitCode: the exit codes of the profiling tools' programs.
namespace JetBrains.Common.Util
{
  public static class ExitCode
  {
    public const int Failure = 1;
  }
}
