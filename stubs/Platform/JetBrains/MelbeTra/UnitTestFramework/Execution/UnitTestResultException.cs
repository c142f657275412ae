// Stand-in for the vendor platform's exception of a test result: its type, message and stack trace.
using System.IO;

namespace JetBrains.MelbeTra.UnitTestFramework.Execution
{
  public sealed class UnitTestResultException
  {
    public UnitTestResultException(string message, string stackTrace)
    {
      Message = message ?? "";
      StackTrace = stackTrace ?? "";
    }

    public string Message { get; }
    public string StackTrace { get; }

    public void Render(StringWriter writer)
    {
      writer.WriteLine(Message);
      if (StackTrace.Length > 0) writer.WriteLine(StackTrace);
    }

    public int GetLineCount() => UnitTestResultData.GetLineCount(Message) + 1 + UnitTestResultData.GetLineCount(StackTrace);
  }
}
