// Stand-in for the vendor platform's XmlLogConfigModel: a logging configuration, its loggers and the
// file's other elements (appenders, root) as they are. One given in code is empty: the listeners
// attached through Logger.AttachRootListener do the logging.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace JetBrains.Util.Logging
{
  public class XmlLogConfigModel
  {
    public XmlLogConfigModel() : this(new XmlLoggerModel[0], new XElement[0])
    {
    }

    public XmlLogConfigModel(IEnumerable<XmlLoggerModel> loggers, IEnumerable<XElement> otherElements)
    {
      Loggers = loggers.ToList();
      OtherElements = otherElements.ToList();
    }

    public IReadOnlyList<XmlLoggerModel> Loggers { get; }
    public IReadOnlyList<XElement> OtherElements { get; }

    /// <summary>The same configuration with these loggers instead.</summary>
    public XmlLogConfigModel WithLoggers(IEnumerable<XmlLoggerModel> loggers) => new XmlLogConfigModel(loggers, OtherElements);
  }
}
