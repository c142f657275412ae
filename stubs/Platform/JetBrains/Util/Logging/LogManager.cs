// Stand-in for the vendor platform's LogManager: the log factory of a process, whose configuration
// can be raised per category for a lifetime. Events go to the root listeners (see Logger).
using System;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;

namespace JetBrains.Util.Logging
{
  public sealed class LogManager : ILogFactory
  {
    public static LogManager Instance { get; } = new LogManager();

    private LogConfig myConfig = LogConfig.Empty;

    public FileSystemPath ConfigurationFile { get; private set; }

    /// <summary>The log configuration file the logging was initialized with.</summary>
    public FileSystemPath GetPrimaryXmlConfiguration() => ConfigurationFile ?? FileSystemPath.Empty;

    public void Initialize(FileSystemPath configurationFile) => ConfigurationFile = configurationFile;

    public void Initialize(FileSystemPath configurationFile, LogSubconfiguration subconfiguration) => ConfigurationFile = configurationFile;

    public void ApplyTransformation(Lifetime lifetime, string description, Func<LogConfig, LogConfig> transformation)
    {
      LogConfig previous = null;
      lifetime.Bracket(() =>
      {
        previous = myConfig;
        myConfig = transformation(myConfig);
        Logger.Init();
        AttachAppenders();
      }, () =>
      {
        myConfig = previous;
        Logger.Init();
        AttachAppenders();
      });
    }

    private LifetimeDefinition myAppenders;

    /// <summary>Has each appender of the configuration's nodes get the events of the node's category.</summary>
    private void AttachAppenders()
    {
      myAppenders?.Terminate();
      myAppenders = Lifetime.Define();
      foreach (var node in myConfig.Nodes)
        foreach (var appender in node.HierarchyAppenders)
          Logger.AttachRootListener(myAppenders.Lifetime, new CategoryListener(node, appender), LoggingLevel.TRACE);
    }

    private sealed class CategoryListener : ILogEventListener
    {
      private readonly LogConfNode myNode;
      private readonly ILogEventListener myAppender;

      public CategoryListener(LogConfNode node, ILogEventListener appender)
      {
        myNode = node;
        myAppender = appender;
      }

      public void OnLogEvent(LogEvent logEvent)
      {
        if (myNode.Covers(logEvent.Category)) myAppender.OnLogEvent(logEvent);
      }
    }

    /// <summary>A listener that gets the events of every category at the level, for the lifetime.</summary>
    public void AddOmnipresentLogger(Lifetime lifetime, ILogEventListener listener, LoggingLevel level) =>
      Logger.AttachRootListener(lifetime, listener, level);

    /// <summary>A listener that gets the events of every category at the level that the filters pass, for the lifetime.</summary>
    public void AddOmnipresentLogger(Lifetime lifetime, ILogEventListener listener, LoggingLevel level, IFilter[] filters) =>
      Logger.AttachRootListener(lifetime, filters.Length == 0 ? listener : new FilteredListener(listener, filters), level);

    private sealed class FilteredListener : ILogEventListener
    {
      private readonly ILogEventListener myListener;
      private readonly IFilter[] myFilters;

      public FilteredListener(ILogEventListener listener, IFilter[] filters)
      {
        myListener = listener;
        myFilters = filters;
      }

      public void OnLogEvent(LogEvent logEvent)
      {
        foreach (var filter in myFilters)
          if (filter.Filter(logEvent) is FilterDecision.Deny or FilterDecision.DenyAll) return;
        myListener.OnLogEvent(logEvent);
      }
    }

    /// <summary>A listener that gets the events of every category at their configured levels, for the lifetime.</summary>
    public void AddOmnipresentLogger(Lifetime lifetime, ILogEventListener listener) => AddOmnipresentLogger(lifetime, listener, RootLevel);

    /// <summary>The level configured for the root category (every category).</summary>
    public LoggingLevel RootLevel => myConfig.Root.Level;

    public ILog GetLog(string category) => new ConfiguredLog(this, category);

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
