// Stand-in for the vendor platform's SolutionAnalysisServiceImpl: the solution-wide analysis service
// that a product replaces by deriving from it (a host: it analyses nothing of its own here). Its
// warning about turning the analysis on is a dialog over the IDE's window, which this host does not
// show, so nobody confirms it.
using System.Windows.Forms;
using JetBrains.Application.BuildScript.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Environment;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Daemon.Impl;
using JetBrains.MelbeTra.Daemon.UsageChecking;
using JetBrains.MelbeTra.Psi.Dependencies;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Interfaces;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Daemon.SolutionAnalysis
{
  [SolutionComponent]
  public class SolutionAnalysisServiceImpl : SolutionAnalysisService
  {
    public SolutionAnalysisServiceImpl(ILogger logger, Lifetime lifetime, ShellPartCatalogSet catalogueSet,
      IComponentContainer parentComponentContainer, ISolutionAnalysisIndicator solutionAnalysisIndicator, IPsiModules psiModules,
      DependencyStore dependencyStore, DaemonEnablePolicy daemonEnablePolicy, IShellLocks locks,
      SolutionAnalysisConfiguration sweaConfiguration, IssueClasses issueClasses, FileImages.FileImages fileImages,
      IProjectHasPsiService projectHasPsiService, UsageCheckingServiceManager usageCheckingServiceManager)
    {
    }

    /// <summary>Whether the user goes ahead with turning the analysis on, asked over the given window.</summary>
    public virtual bool ShowEnablingAnalysisWarning(IWin32Window parent, IWindowBranding windowBranding) => false;
  }
}
