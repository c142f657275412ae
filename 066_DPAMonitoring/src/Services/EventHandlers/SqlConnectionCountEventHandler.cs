/*
 * Counts how many SQL connections are open at once for each pair of call-tree position and
 * connection string, and passes the figures to SqlConnectionCountIssuesHandler. The constructor
 * subscribes to the connection opened and closed events for the given lifetime. An open maps the
 * connection id to its key and then either creates that key's statistics or raises its count; a
 * close finds the key by id and lowers it. Each key's statistics sit in an observable property
 * that the issues handler receives on the key's first open, so all later changes reach it through
 * that property.
 */
using System;
using System.Collections.Generic;
using DPA.Core.DataCollector.Dal;
using DPA.Core.DataCollector.Dal.Sql;
using DPA.Core.Session;
using DPA.Core.Session.Metadata;
using DPA.Core.Settings;
using DPA.Monitoring.Services.EventHandlers.Sql;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace DPA.Monitoring.Services.EventHandlers
{
  [UsedImplicitly]
  public class SqlConnectionCountEventHandler
  {
    private static readonly ILogger ourLogger = Logger.GetLogger<SqlConnectionCountEventHandler>();

    private readonly ClrSessionTickCalculator mySessionTickCalculator;
    private readonly ICallTree myCallTree;
    private readonly ISessionMethods mySessionMethods;
    private readonly SqlConnectionCountIssuesHandler myIssuesHandler;
    private readonly long myThreshold;
    /// <summary>
    /// Entries are never removed, so a key whose connections have all closed keeps its statistics,
    /// and a later open continues from the stored count and peak.
    /// </summary>
    private readonly Dictionary<IssueKey, ViewableProperty<IssueStatistics>> myIssuesMap = new();
    /// <summary>
    /// Links a connection id to the key its open was recorded under, because the close event only
    /// carries the id; the entry is dropped on close.
    /// </summary>
    private readonly Dictionary<Guid, IssueKey> myOpenedConnectionsMap = new();

    public SqlConnectionCountEventHandler(
      Lifetime lifetime,
      IDataEventsProvider dataEventsProvider,
      IMonitoringSharedSettings settings,
      ClrSessionTickCalculator sessionTickCalculator,
      ICallTree callTree,
      ISessionMethods sessionMethods,
      SqlConnectionCountIssuesHandler issuesHandler)
    {
      mySessionTickCalculator = sessionTickCalculator;
      myCallTree = callTree;
      mySessionMethods = sessionMethods;
      myIssuesHandler = issuesHandler;
      myThreshold = settings.SqlConnectionCountInspectionThreshold.Value;
      dataEventsProvider.OnConnectionOpened.AdviseWithTimestamp(lifetime, OnConnectionOpened);
      dataEventsProvider.OnConnectionClosed.AdviseWithTimestamp(lifetime, OnConnectionClosed);
    }
    
    private void OnConnectionOpened(EventWithTimestamp<EventWithCallstack<ConnectionOpened>> connectionOpened)
    {
      var issueKey = new IssueKey(connectionOpened.Event.CallTreeIndex, connectionOpened.Event.Event.ConnectionString);
      // A repeated id overwrites the earlier mapping, and the count still rises by one.
      myOpenedConnectionsMap[connectionOpened.Event.Event.ConnectionId] = issueKey;
      
      if (!myIssuesMap.TryGetValue(issueKey, out var issueStatistics))
      {
        issueStatistics = new ViewableProperty<IssueStatistics>(
          IssueStatistics.Create(mySessionTickCalculator.ToDateTime(connectionOpened.Timestamp)));
        myIssuesMap[issueKey] = issueStatistics;
        // The handler is started without being awaited; it holds the property itself, so later
        // AddOpened and AddClosed updates reach it.
        myIssuesHandler.ProcessIssue(issueKey, issueStatistics).NoAwait();
      }
      else
      {
        issueStatistics.Value = issueStatistics.Value.AddOpened(mySessionTickCalculator.ToDateTime(connectionOpened.Timestamp));
      }
    }
    
    private void OnConnectionClosed(EventWithTimestamp<ConnectionClosed> connectionClosed)
    {
      // A close whose id was never recorded, or was already closed, is only logged and changes no
      // count.
      if (!myOpenedConnectionsMap.TryGetValue(connectionClosed.Event.ConnectionId, out var key))
      {
        ourLogger.Verbose("Command with id: {0} not found", connectionClosed.Event.ConnectionId);
        return;
      }
      
      var issueStatistics = myIssuesMap[key];

      issueStatistics.Value = issueStatistics.Value.AddClosed(mySessionTickCalculator.ToDateTime(connectionClosed.Timestamp));
      myOpenedConnectionsMap.Remove(connectionClosed.Event.ConnectionId);
    }

    public readonly record struct IssueKey(int CallTreeIndex, string ConnectionString) : ISqlIssueKey;
    
    public record struct IssueStatistics(
      DateTime Start,
      DateTime End, 
      long MaxConnectionCount,
      long ConnectionCount) : ISqlIssueData<long>
    {
      public static IssueStatistics Create(DateTime start) => new(start, start, 1, 1);

      public IssueStatistics AddOpened(DateTime end) => Update(end, 1);
      
      public IssueStatistics AddClosed(DateTime end) => Update(end, -1);

      /// <summary>
      /// Keeps Start and returns a new value; for example Create(T0) gives count 1 and max 1,
      /// AddOpened(T1) gives count 2, max 2 and End T1, and AddClosed(T2) gives count 1, max still
      /// 2 and End T2.
      /// </summary>
      public IssueStatistics Update(DateTime end, int count) => new()
      {
        Start = Start,
        End = end,
        ConnectionCount = ConnectionCount + count,
        MaxConnectionCount = Math.Max(MaxConnectionCount, ConnectionCount + count),
      };

      /// <summary>
      /// The peak, not the current count, is the metric exposed through ISqlIssueData.
      /// </summary>
      public long Metric => MaxConnectionCount;
    }
  }
}
