// Stand-in for the vendor platform's StartupOutputWriter: keeps what an external process wrote to
// its standard output and error while it started, to tell why a start failed.
using System.Text;

namespace JetBrains.Platform.RdFramework.ExternalProcess
{
  public sealed class StartupOutputWriter
  {
    private readonly StringBuilder myContent = new StringBuilder();

    public void WriteLine(string line)
    {
      lock (myContent) myContent.AppendLine(line);
    }

    public string GetContent()
    {
      lock (myContent) return myContent.ToString();
    }
  }
}
