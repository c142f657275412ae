/*
 * Provides activity reporters. MultiActivityReport forwards each message to every wrapped reporter
 * in array order. FileActivityReport writes each message to a log file under a header line naming
 * its kind. TextActivityReport holds the shared header formatting.
 */
using JetBrains.Rider.Model;

namespace JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local.AI
{
  public class MultiActivityReport : IAiActivityReport
  {
    public MultiActivityReport(params IAiActivityReport[] reports)
    {
      this.myReports = reports;
    }
    private IAiActivityReport[] myReports;

    /// <summary>
    /// Reporters are called one after another, so an exception from one stops the ones after it
    /// from receiving the message.
    /// </summary>
    public void Report(ProfilerAiActivityType activity, string message)
    {
      foreach (IAiActivityReport iaiActivityReport in this.myReports)
        iaiActivityReport.Report(activity, message);
    }
  }

  public class FileActivityReport : TextActivityReport, IAiActivityReport
  {
    public FileActivityReport(JetBrains.Util.FileSystemPath reportFilePath)
    {
      // Create truncates an existing file, so a shorter log leaves no old bytes at its end;
      // FileShare.Read lets the chat window read the log while it is still open
      // here.
      this.myWriter = new global::System.IO.StreamWriter(reportFilePath.OpenStream(global::System.IO.FileMode.Create, global::System.IO.FileAccess.Write, global::System.IO.FileShare.Read));
      // Each entry is flushed as soon as it is written, so a reader opening the file with shared
      // access sees every entry without the writer being closed.
      this.myWriter.AutoFlush = true;
    }

    public void Report(ProfilerAiActivityType activity, string message)
    {
      string messageToWrite = JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local.AI.TextActivityReport.DecorateMessage(activity, message);
      this.myWriter.WriteLine(messageToWrite);
    }

    private readonly global::System.IO.StreamWriter myWriter;
  }

  public abstract class TextActivityReport
  {
    /// <summary>
    /// Maps each activity kind to a header word and throws for any other value. For example, User
    /// with message "hi" yields a dashed header line around "User", a CRLF, then "hi" and a CRLF.
    /// WriteLine then adds its own newline, which leaves a blank line between entries.
    /// </summary>
    protected static string DecorateMessage(ProfilerAiActivityType activity, string message)
    {
      string header;
      switch (activity)
      {
        case ProfilerAiActivityType.User:
          header = "User";
          break;
        case ProfilerAiActivityType.Assistant:
          header = "Assistant";
          break;
        case ProfilerAiActivityType.FunctionCall:
          header = "Function Call";
          break;
        case ProfilerAiActivityType.FunctionResult:
          header = "Function Result";
          break;
        case ProfilerAiActivityType.DebugMessage:
          header = "Debug Message";
          break;
        case ProfilerAiActivityType.ErrorMessage:
          header = "Error Message";
          break;
        default:
          throw new global::System.ArgumentOutOfRangeException();
      }
      return "------------------------------ " + header + " ------------------------------\r\n" + message + "\r\n";
    }
  }
}
