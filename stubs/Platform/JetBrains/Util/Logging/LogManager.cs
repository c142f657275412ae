// Stand-in for the vendor platform's LogManager: the log factory of a process, whose configuration
// can be raised per category for a lifetime. Events go to the root listeners (see Logger), and to
// the listeners of the configuration's nodes that cover their category.
using System;
using System.Linq;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;

namespace JetBrains.Util.Logging
{
  public sealed class LogManager : ILogFactory
  {
    public static LogManager Instance { get; } = new LogManager();

    private LogConfig myConfig = LogConfig.Empty;

    public FileSystemPath ConfigurationFile { get; private set; }

    public void Initialize(FileSystemPath configurationFile) => ConfigurationFile = configurationFile;

    public void Initialize(FileSystemPath configurationFile, LogSubconfiguration subconfiguration) => ConfigurationFile = configurationFile;

    public void ApplyTransformation(Lifetime lifetime, string description, Func<LogConfig, LogConfig> transformation)
    {
      LogConfig previous = null;
      lifetime.Bracket(() =>
      {
        previous = myConfig;
        myConfig = transformation(myConfig);
        foreach (var node in myConfig.Nodes)
        foreach (var appender in node.HierarchyAppenders.Where(a => !previous.Nodes.Any(n => n.Category == node.Category && n.HierarchyAppenders.Contains(a))))
          Logger.AttachRootListener(lifetime, new NodeListener(node, appender), node.Level);
        Logger.Init();
      }, () =>
      {
        myConfig = previous;
        Logger.Init();
      });
    }

    /// <summary>A listener that gets the events of every category at the level, for the lifetime.</summary>
    public void AddOmnipresentLogger(Lifetime lifetime, ILogEventListener listener, LoggingLevel level) =>
      Logger.AttachRootListener(lifetime, listener, level);

    /// <summary>A listener that gets the events of every category at their configured levels, for the lifetime.</summary>
    public void AddOmnipresentLogger(Lifetime lifetime, ILogEventListener listener) => AddOmnipresentLogger(lifetime, listener, RootLevel);

    /// <summary>The level configured for the root category (every category).</summary>
    public LoggingLevel RootLevel => myConfig.Root.Level;

    public ILog GetLog(string category) => new ConfiguredLog(this, category);

    private sealed class NodeListener : ILogEventListener
    {
      private readonly LogConfigNode myNode;
      private readonly ILogEventListener myAppender;

      public NodeListener(LogConfigNode node, ILogEventListener appender)
      {
        myNode = node;
        myAppender = appender;
      }

      public void OnLogEvent(LogEvent logEvent)
      {
        if (myNode.Covers(logEvent.Category ?? "")) myAppender.OnLogEvent(logEvent);
      }
    }

    private sealed class ConfiguredLog : ILogger
    {
      private readonly LogManager myManager;

      public ConfiguredLog(LogManager manager, string category)
      {
        myManager = manager;
        Category = category;
      }

      public string Category { get; }

      public bool IsEnabled(LoggingLevel level) => JetBrains.Diagnostics.Log.IsEnabled(level) || myManager.myConfig.IsEnabled(Category, level);

      public void Log(LoggingLevel level, string message, Exception exception = null)
      {
        if (IsEnabled(level)) JetBrains.Diagnostics.Log.Publish(new LogEvent(DateTime.Now, level, Category, message, exception));
      }
    }

    /// <summary>The configuration set in code instead of a file.</summary>
    public XmlLogConfigModel Config { get; private set; }

    public void SetConfig(XmlLogConfigModel config) => Config = config;
  }
}
