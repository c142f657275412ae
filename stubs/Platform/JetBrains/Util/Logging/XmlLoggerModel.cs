// Stand-in for the vendor platform's XmlLoggerModel: a logger of a logging configuration file, the
// level of its category and the appenders it writes to.
using System.Collections.Generic;
using JetBrains.Diagnostics;

namespace JetBrains.Util.Logging
{
  public class XmlLoggerModel
  {
    public XmlLoggerModel(string category, LoggingLevel level, IReadOnlyList<string> appenders = null, bool additivity = true)
    {
      Category = category;
      Level = level;
      Appenders = appenders ?? new string[0];
      Additivity = additivity;
    }

    public string Category { get; }
    public LoggingLevel Level { get; }
    /// <summary>The names of the appenders that the logger writes to.</summary>
    public IReadOnlyList<string> Appenders { get; }
    /// <summary>Whether the logger writes to its parents' appenders too.</summary>
    public bool Additivity { get; }
  }
}
