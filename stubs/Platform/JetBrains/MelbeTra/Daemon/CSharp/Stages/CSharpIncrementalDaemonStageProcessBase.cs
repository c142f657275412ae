// Stand-in for the vendor platform's CSharpIncrementalDaemonStageProcessBase: visits every node of a
// C# file and commits the highlightings that the visits add.
using System;
using JetBrains.Application.Settings;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Daemon.CSharp.Stages
{
  public abstract class CSharpIncrementalDaemonStageProcessBase : TreeNodeVisitor<IHighlightingConsumer>, IDaemonStageProcess
  {
    private readonly ICSharpFile myFile;

    protected CSharpIncrementalDaemonStageProcessBase(IDaemonProcess process, IContextBoundSettingsStore settings, ICSharpFile file)
    {
      DaemonProcess = process;
      myFile = file;
    }

    public IDaemonProcess DaemonProcess { get; }

    /// <summary>
    /// Unlike the platform's incremental base class, this stub walks the whole file every run and
    /// ignores the settings.
    /// </summary>
    public void Execute(Action<DaemonStageResult> committer)
    {
      var consumer = new DefaultHighlightingConsumer(DaemonProcess.SourceFile);
      foreach (var node in myFile.ThisAndDescendants())
        if (node is ICSharpTreeNode cSharpNode)
          cSharpNode.Accept(this, consumer);
      committer(new DaemonStageResult(consumer.CollectHighlightings()));
    }
  }
}
