/*
 * Builds a callback for child-process stream pumping that appends stderr chunks to a buffer and
 * passes stdout chunks to the logger's trace unless that is turned off. StdErr returns the text
 * collected so far.
 */
using JetBrains.Util;
using JetBrains.Util.InvokeChildProcess;
using System.Text;

namespace JetBrains.Rider.Backend.Features.DeploymentHost.DeploymentProviders.Uwp
{
  public class StdErrCollector
  {
    private readonly bool myWriteStdOutInTrace;
    private readonly StringBuilder myStringBuilder = new StringBuilder();

    public StdErrCollector(bool writeStdOutInTrace = true)
    {
      myWriteStdOutInTrace = writeStdOutInTrace;
    }
    public string StdErr => myStringBuilder.ToString();

    public PumpStreamHighLevelDelegate Collect
    {
      get
      {
        // Each read of Collect makes a new delegate, but every one of them appends to the same
        // buffer, so their stderr text accumulates together.
        return (chunk, isStderrNotStdout, logger) =>
        {
          if (isStderrNotStdout)
          {
            myStringBuilder.Append(chunk);
          }
          else if (myWriteStdOutInTrace)
          {
            logger.Trace(chunk);
          }
        };
      }
    }

  }
}
