// Stand-in for the vendor platform's IssuesReportTransformer: turns an XML report of issues into
// text (a line an issue) or HTML (a table).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using JetBrains.Application.Progress;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Daemon.SolutionAnalysis.IssuesSerializer
{
  /// <summary>
  /// Each transform returns a delegate that writes the report into memory, reads the Issue elements
  /// under the XML root, and writes them to the output as UTF-8 text, one line per issue, or as an
  /// HTML table.
  /// </summary>
  [SolutionComponent]
  public class IssuesReportTransformer
  {
    public Action<IProgressIndicator, Stream> TransformToText(Action<IProgressIndicator, Stream> writeReport, string title) =>
      (progress, output) => Write(output, title + Environment.NewLine + string.Concat(Issues(writeReport, progress)
        .Select(i => $"{i.Attribute("File")?.Value}:{i.Attribute("Offset")?.Value}: {i.Attribute("Message")?.Value}{Environment.NewLine}")));

    public Action<IProgressIndicator, Stream> TransformToHtml(Action<IProgressIndicator, Stream> writeReport, string title) =>
      (progress, output) => Write(output, $"<html><body><h1>{WebUtility.HtmlEncode(title)}</h1><table>" + string.Concat(Issues(writeReport, progress)
        .Select(i => $"<tr><td>{WebUtility.HtmlEncode(i.Attribute("File")?.Value)}</td><td>{i.Attribute("Offset")?.Value}</td><td>{WebUtility.HtmlEncode(i.Attribute("Message")?.Value)}</td></tr>")) + "</table></body></html>");

    private static XElement[] Issues(Action<IProgressIndicator, Stream> writeReport, IProgressIndicator progress)
    {
      using var report = new MemoryStream();
      writeReport(progress, report);
      report.Position = 0;
      return XDocument.Load(report).Root!.Elements("Issue").ToArray();
    }

    private static void Write(Stream output, string text)
    {
      var bytes = Encoding.UTF8.GetBytes(text);
      output.Write(bytes, 0, bytes.Length);
    }
  }
}
