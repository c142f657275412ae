// Stand-in for the native ETW collector's log mask parameter.
namespace JetBrains.Etw.Param
{
  public sealed class LoggerMaskParam : ICollectorParam
  {
    private readonly EtwCollectorLogMask myMask;
    public LoggerMaskParam(EtwCollectorLogMask mask) => myMask = mask;
    public string ToCommandLine() => $"--log-mask={(int)myMask}";
  }
}
