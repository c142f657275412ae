// Stand-in for the vendor platform's LogManager, which reads the logging configuration. The
// stand-in reads none: Initialize notes the file it was given, and the listeners attached
// through Logger.AttachRootListener do the logging. Transformations change the configuration of
// the root level for their lifetime, and the file logging of Logger.Init follows it.
namespace JetBrains.Util.Logging
{
  public class LogManager
  {
    public static LogManager Instance { get; } = new LogManager();

    public FileSystemPath ConfigurationFile { get; private set; }

    public void Initialize(FileSystemPath configurationFile) => ConfigurationFile = configurationFile;

    public LogConfiguration Configuration { get; private set; } = new LogConfiguration(new LogCategoryConfiguration(JetBrains.Diagnostics.LoggingLevel.INFO));

    public void ApplyTransformation(JetBrains.Lifetimes.Lifetime lifetime, string name, System.Func<LogConfiguration, LogConfiguration> transformation)
    {
      var previous = Configuration;
      lifetime.Bracket(() => Apply(transformation(previous)), () => Apply(previous));
    }

    private void Apply(LogConfiguration configuration)
    {
      Configuration = configuration;
      Logger.Init();
    }
  }
}
