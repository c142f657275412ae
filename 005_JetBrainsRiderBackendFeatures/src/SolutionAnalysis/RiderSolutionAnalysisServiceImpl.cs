/*
 * Runs the base solution analysis service with no state of its own, handing all of its
 * dependencies straight to the base constructor. Its one override answers the enabling-warning
 * hook with true.
 */
using System.Windows.Forms;
using JetBrains.Application.BuildScript.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Environment;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Interfaces;
using JetBrains.MelbeTra.Daemon;
using JetBrains.MelbeTra.Daemon.Impl;
using JetBrains.MelbeTra.Daemon.SolutionAnalysis;
using JetBrains.MelbeTra.Daemon.SolutionAnalysis.FileImages;
using JetBrains.MelbeTra.Daemon.UsageChecking;
using JetBrains.MelbeTra.Psi.Dependencies;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.SolutionAnalysis
{
  [SolutionComponent]
  public class RiderSolutionAnalysisServiceImpl : SolutionAnalysisServiceImpl
  {
    /// <summary>
    /// The arguments go to the base in the same order they arrive, so a change to the base
    /// constructor's parameters has to be mirrored here and in this list.
    /// </summary>
    public RiderSolutionAnalysisServiceImpl(ILogger logger, Lifetime lifetime, ShellPartCatalogSet catalogueSet,
      IComponentContainer parentComponentContainer,
      ISolutionAnalysisIndicator solutionAnalysisIndicator, IPsiModules psiModules,
      DependencyStore dependencyStore, DaemonEnablePolicy daemonEnablePolicy, IShellLocks locks,
      SolutionAnalysisConfiguration sweaConfiguration, IssueClasses issueClasses, FileImages fileImages,
      IProjectHasPsiService projectHasPsiService, UsageCheckingServiceManager usageCheckingServiceManager)
      : base(logger, lifetime, catalogueSet, parentComponentContainer, solutionAnalysisIndicator, psiModules, dependencyStore,
        daemonEnablePolicy, locks, sweaConfiguration, issueClasses, fileImages, projectHasPsiService, usageCheckingServiceManager)
    {
    }

    /// <summary>
    /// Opens no window and ignores both parent and windowBranding, so every caller gets true
    /// whatever window or branding it passes.
    /// </summary>
    public override bool ShowEnablingAnalysisWarning(IWin32Window parent, IWindowBranding windowBranding)
    {
      return true;
    }
  }
}
