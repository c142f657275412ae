/*
 * Registers the UI smoothness toolkit watchdog as a shell component that also runs as a startup
 * activity. It passes every dependency unchanged to the base host. The frame-sanitizing override
 * adds no behaviour of its own and only calls the base implementation.
 */
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Components.ComponentProcessing;
using JetBrains.Application.Components.Diagnostics;
using JetBrains.Application.Diagnostics;
using JetBrains.Application.Hosting;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Diagnostics
{
  [ShellComponent(Instantiation.DemandAnyThreadUnsafe)]
  public class RiderUiSmoothnessToolkitWatchdogHost : UiSmoothnessToolkitWatchdogHost, IStartupActivity
  {
    /// <summary>
    /// The component container resolves each dependency, including the stack capturer and the
    /// toolkit properties, and the constructor hands it straight to the base.
    /// </summary>
    public RiderUiSmoothnessToolkitWatchdogHost([NotNull] Lifetime lifetime,
      [NotNull] ILogger logger,
      [NotNull] IShellLocks shellLocks,
      [NotNull] IOptional<IProductCommandLine> cmdline,
      [NotNull] IStackCapturer stackCapturer,
      [NotNull] DiogenReporter reporter,
      [NotNull] IUiSmoothnessToolkitProperties properties)
      : base(lifetime, logger, shellLocks, cmdline, stackCapturer, reporter, properties)
    {
    }

    protected override string SanitizeFrame(string frame)
    {
      return base.SanitizeFrame(frame);
    }
  }
}
