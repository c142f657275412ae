// Stand-in for the vendor platform's LogSerializer: reads and writes a logging configuration file,
// <configuration> with its <logger name="category" additivity="..."><level value="..."/>
// <appender-ref ref="..."/></logger> elements; its other elements are kept as they are.
using System;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Diagnostics;

namespace JetBrains.Util.Logging
{
  /// <summary>
  /// Reads each logger element into a model, where a missing or unknown level becomes INFO and a
  /// missing additivity becomes true. It writes the other elements first and the loggers after
  /// them.
  /// </summary>
  public static class LogSerializer
  {
    public static XmlLogConfigModel LoadFromXml(FileSystemPath path)
    {
      var root = XDocument.Load(path.FullPath).Root ?? new XElement("configuration");
      var loggers = root.Elements("logger").Select(logger => new XmlLoggerModel(
        (string)logger.Attribute("name"),
        Enum.TryParse<LoggingLevel>((string)logger.Element("level")?.Attribute("value"), true, out var level) ? level : LoggingLevel.INFO,
        logger.Elements("appender-ref").Select(reference => (string)reference.Attribute("ref")).ToList(),
        (bool?)logger.Attribute("additivity") ?? true));
      return new XmlLogConfigModel(loggers, root.Elements().Where(element => element.Name != "logger"));
    }

    public static void StoreToXml(XmlLogConfigModel model, FileSystemPath path)
    {
      var loggers = model.Loggers.Select(logger => new XElement("logger",
        new XAttribute("name", logger.Category),
        logger.Additivity ? null : new XAttribute("additivity", false),
        new XElement("level", new XAttribute("value", logger.Level.ToString())),
        logger.Appenders.Select(appender => new XElement("appender-ref", new XAttribute("ref", appender)))));
      new XDocument(new XElement("configuration", model.OtherElements, loggers)).Save(path.FullPath);
    }
  }
}
