// Stand-in for the vendor platform's LogManager, which reads the logging configuration. The
// stand-in reads none: Initialize notes the file it was given, and the listeners attached
// through Logger.AttachRootListener do the logging.
namespace JetBrains.Util.Logging
{
  public class LogManager
  {
    public static LogManager Instance { get; } = new LogManager();

    public FileSystemPath ConfigurationFile { get; private set; }

    public void Initialize(FileSystemPath configurationFile) => ConfigurationFile = configurationFile;

    /// <summary>The configuration set in code instead of a file.</summary>
    public XmlLogConfigModel Config { get; private set; }

    public void SetConfig(XmlLogConfigModel config) => Config = config;
  }
}
