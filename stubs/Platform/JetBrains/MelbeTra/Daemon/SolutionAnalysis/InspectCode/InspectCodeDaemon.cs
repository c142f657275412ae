// Stand-in for the vendor platform's InspectCodeDaemon: runs the inspections of one file and hands on
// the issues they find (a host: the code model's stand-in holds text only and runs no inspection,
// so it finds none).
using System;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Daemon.SolutionAnalysis.InspectCode
{
  public class InspectCodeDaemon
  {
    private readonly IPsiSourceFile myFile;

    public InspectCodeDaemon(IssueClasses issueClasses, IPsiSourceFile file, FileImages.FileImages fileImages) { myFile = file; }

    public void DoHighlighting(Action<IIssue> issueConsumer)
    {
    }
  }
}
