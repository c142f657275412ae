using System;
using System.IO;
using System.Linq;
using System.Threading;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using Xunit;

// The stack traces that the IDE's consoles show: the backend parses the text and answers its links.
public class StackTraceTests
{
  // A pasted stack trace: the path of each frame becomes a link, to the line of the file where the
  // file exists, else a plain link; the rest of the text gets none (the code model resolves no name).
  [Fact]
  public void AnswersTheLinksOfTheFramesOfAPastedStackTrace()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var file = Path.Combine(folder, "Program.cs");
    File.WriteAllText(file, "class Program {}");
    var text = "System.InvalidOperationException: boom\n" +
               $"   at App.Program.Run(String[] args) in {file}:line 3\n" +
               "   at App.Program.Main() in /no/such/Other.cs:line 7\n";
    var highlighters = BackendTests.WithOpenSolution(folder, (solution, _) =>
    {
      var call = (IRdCall<ApplyFilterRequest, System.Collections.Generic.List<StackTraceHighlighter>>)solution.GetStackTraceFilterProvider().ApplyFilter;
      System.Collections.Generic.List<StackTraceHighlighter> result = null;
      SpinWait.SpinUntil(() => { try { result = call.Sync(new ApplyFilterRequest(text, new ApplyFilterRequestSettings(true))); return true; } catch (Exception) { return false; } }, TimeSpan.FromSeconds(20));
      return result;
    });
    Assert.NotNull(highlighters);
    Assert.Equal(2, highlighters.Count);
    var fileLink = Assert.IsType<StackTraceFileHyperlinkHighlighter>(highlighters[0]);
    Assert.Equal((file, 3), (fileLink.Path, fileLink.Line));
    Assert.Equal($"{file}:line 3", text.Substring(fileLink.Start, fileLink.End - fileLink.Start));
    var otherLink = Assert.IsType<StackTraceHyperlinkHighlighter>(highlighters[1]);
    Assert.Equal("/no/such/Other.cs:line 7", text.Substring(otherLink.Start, otherLink.End - otherLink.Start));
  }
}
