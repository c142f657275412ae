// Stand-in for the vendor platform's SyntaxHighlightingStageProcess: runs a syntax highlighting processor over a file's tree and commits what it finds.
using System;
using JetBrains.Application.Settings;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Daemon.Syntax
{
  public class SyntaxHighlightingStageProcess : IDaemonStageProcess
  {
    private readonly IFile myFile;
    private readonly SyntaxHighlightingProcessor myProcessor;

    public SyntaxHighlightingStageProcess(IDaemonProcess process, IContextBoundSettingsStore settings, IFile file, SyntaxHighlightingProcessor processor)
    {
      DaemonProcess = process;
      myFile = file;
      myProcessor = processor;
    }

    public IDaemonProcess DaemonProcess { get; }

    public void Execute(Action<DaemonStageResult> committer)
    {
      var consumer = new DefaultHighlightingConsumer(DaemonProcess.SourceFile);
      myFile.ProcessDescendants(myProcessor, (IHighlightingConsumer)consumer);
      committer(new DaemonStageResult(consumer.Highlightings));
    }
  }
}
