// Stand-in for the vendor platform's IssuesReportWriter: writes issues as an XML report, each with
// its file, offset, kind and message.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Application.Progress;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Daemon.SolutionAnalysis.IssuesSerializer
{
  [SolutionComponent]
  public class IssuesReportWriter
  {
    public void WriteReport(IProgressIndicator progress, Stream stream, ISolution[] solutions, IEnumerable<IIssue> issues) =>
      new XDocument(new XElement("Report", new XAttribute("Solution", string.Join(";", solutions.Select(s => s.Name))),
        issues.Select(issue => new XElement("Issue",
          new XAttribute("File", issue.File?.File?.Name ?? ""),
          new XAttribute("Offset", issue.Range?.StartOffset ?? 0),
          new XAttribute("Type", issue.IssueType?.Id ?? ""),
          new XAttribute("Message", issue.Message ?? ""))))).Save(stream);
  }
}
