// Stand-in for the vendor platform's TextWriterLogFactory: a log factory whose categories write
// their formatted lines to one text writer (a file, for Log.CreateFileLogFactory).
using System;
using System.IO;
using System.Threading;

namespace JetBrains.Diagnostics.Internal
{
  public class TextWriterLogFactory : ILogFactory
  {
    public TextWriterLogFactory(TextWriter writer, LoggingLevel enabledLevel)
    {
      Writer = writer;
      EnabledLevel = enabledLevel;
    }

    public TextWriter Writer { get; }
    public LoggingLevel EnabledLevel { get; }

    public ILog GetLog(string category) => new WriterLog(this, category);

    private sealed class WriterLog : ILog
    {
      private readonly TextWriterLogFactory myFactory;

      public WriterLog(TextWriterLogFactory factory, string category)
      {
        myFactory = factory;
        Category = category;
      }

      public string Category { get; }
      public bool IsEnabled(LoggingLevel level) => level <= myFactory.EnabledLevel;

      public void Log(LoggingLevel level, string message, Exception exception = null)
      {
        if (!IsEnabled(level)) return;
        var line = Diagnostics.Log.DefaultFormat(DateTime.Now, level, Category, Thread.CurrentThread, message, exception);
        lock (myFactory.Writer)
        {
          myFactory.Writer.Write(line);
          myFactory.Writer.Flush();
        }
      }
    }
  }
}
