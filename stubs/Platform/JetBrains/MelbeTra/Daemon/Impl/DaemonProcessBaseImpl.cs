// Stand-in for the vendor platform's DaemonProcessBaseImpl: a run of the daemon's stages on one file,
// which hands what each stage finds to the caller. The stages are the solution's daemon stages that
// apply to the file; the run stops when its interrupt flag is raised.
using System;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Daemon.Impl
{
  public abstract class DaemonProcessBaseImpl : DaemonProcessBase
  {
    protected DaemonProcessBaseImpl(IPsiSourceFile sourceFile, IDocument document)
      : base(sourceFile.GetSolution(), document, sourceFile)
    {
    }

    /// <summary>What the run tells its stages (the lowest severity of interest, for one).</summary>
    public UserDataHolder CustomData { get; } = new UserDataHolder();

    public JetBrains.Application.Settings.IContextBoundSettingsStore ContextBoundSettingsStore => Solution.GetSettingsStore();

    public virtual bool InterruptFlag => false;

    public virtual bool FullRehighlightingRequired => false;

    public abstract bool IsRangeInvalidated(DocumentRange range);

    /// <summary>Whether the results go on to solution-wide analysis.</summary>
    protected virtual bool ShouldNotifySwea(IPsiSourceFile sourceFile) => true;

    /// <summary>How overlapping highlightings are resolved.</summary>
    protected abstract IHighlightingOverlapResolver CreateOverlapResolver();

    /// <summary>Runs the stages that apply to the file, each of its processes in turn, and hands each result to the committer.</summary>
    public void DoHighlighting(DaemonProcessKind processKind, Action<DaemonCommitContext> committer)
    {
      foreach (var stage in Solution.GetComponents2<IDaemonStage>())
      {
        if (InterruptFlag) return;
        if (stage is IModernDaemonStage modernStage && !modernStage.IsApplicable(SourceFile, processKind)) continue;
        foreach (var process in stage.CreateProcess(this, ContextBoundSettingsStore, processKind))
        {
          if (InterruptFlag) return;
          // A stage that found nothing to analyse commits no result.
          process.Execute(result =>
          {
            if (result != null) committer(new DaemonCommitContext(result.Highlightings));
          });
        }
      }
    }
  }
}
