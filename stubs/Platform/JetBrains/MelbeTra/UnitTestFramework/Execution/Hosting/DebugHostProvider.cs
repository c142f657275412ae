// Stand-in for the vendor platform's DebugHostProvider: runs the test processes under the debugger.
using JetBrains.Application.Processes;
using JetBrains.MelbeTra.Feature.Services.DebuggerFacade;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting
{
  /// <summary>The IDE's own host provider of this kind (derived from this one) is the component.</summary>
  public class DebugHostProvider : IHostProvider
  {
    protected readonly IDebuggerFacade myDebuggerFacade;

    public DebugHostProvider(IDebuggerFacade debuggerFacade) => myDebuggerFacade = debuggerFacade;

    public string ID => "Debug";

    public virtual HostProviderAvailability GetAvailability() =>
      Shell.Instance.GetComponent<IUnitTestDebugHost>().IsDebuggerAvailable.Value ? HostProviderAvailability.AVAILABLE : HostProviderAvailability.Unavailable;

    public virtual ITaskRunnerHostController CreateHostController(IUnitTestLaunch launch) =>
      new DebugHostController(launch, myDebuggerFacade, launch.Solution.GetComponent<ISolutionProcessStartInfoPatcher>(), Logger.GetLogger<DebugHostController>());
  }
}
