// Stand-in for the vendor platform's PumpStreamHighLevelDelegate: what takes each chunk of a child
// process' output (and whether it came from its error stream) with the logger of the run.
namespace JetBrains.Util.InvokeChildProcess
{
  public delegate void PumpStreamHighLevelDelegate(string chunk, bool isStderrNotStdout, ILogger logger);
}
