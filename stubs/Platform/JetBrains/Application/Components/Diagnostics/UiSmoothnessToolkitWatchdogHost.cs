// Stand-in for the vendor platform's UiSmoothnessToolkitWatchdogHost: the host of the watchdog
// that reports a UI thread which stops responding. The watchdog itself measures the IDE's UI
// thread, which is not here: the host keeps its services and cleans the frames it reports.
using JetBrains.Application.Components.ComponentProcessing;
using JetBrains.Application.Diagnostics;
using JetBrains.Application.Hosting;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Application.Components.Diagnostics
{
  public class UiSmoothnessToolkitWatchdogHost
  {
    public UiSmoothnessToolkitWatchdogHost(Lifetime lifetime, ILogger logger, IShellLocks shellLocks, IOptional<IProductCommandLine> commandLine,
      IStackCapturer stackCapturer, DiogenReporter reporter, IUiSmoothnessToolkitProperties properties)
    {
      Logger = logger;
      StackCapturer = stackCapturer;
      Reporter = reporter;
      Properties = properties;
    }

    protected ILogger Logger { get; }
    protected IStackCapturer StackCapturer { get; }
    protected DiogenReporter Reporter { get; }
    protected IUiSmoothnessToolkitProperties Properties { get; }

    protected virtual string SanitizeFrame(string frame) => frame.Trim();
  }
}
