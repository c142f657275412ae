/*
 * Records coverage tree actions and report exports as usage statistics events.
 * CoverageBrowserStatistics implements the interface and forwards each call to
 * CoverageBrowserCollector. On the way it turns node kinds into their string text and durations
 * into whole milliseconds. The collector's constructor registers every event and field on one
 * event log group. Its methods then only pass values to the matching Log call.
 */
using System;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.dotCover.Interactive.Core.Statistics.Model.Interface;
using JetBrains.dotCover.Shared.CoverageTree;
using JetBrains.UsageStatistics.FUS.EventLog;
using JetBrains.UsageStatistics.FUS.EventLog.Events;
using JetBrains.UsageStatistics.FUS.EventLog.Fus;
using JetBrains.UsageStatistics.FUS.Collectors;

namespace JetBrains.dotCover.Interactive.Core.Statistics.Model
{
  /// <summary>
  /// Implements ICoverageBrowserStatistics and holds no state besides the collector. It does no
  /// filtering, so each call here leads to exactly one Log call in the collector.
  /// </summary>
  [ShellComponent]
  class CoverageBrowserStatistics : ICoverageBrowserStatistics
  {
    private CoverageBrowserCollector myCollector;
    
    public CoverageBrowserStatistics(CoverageBrowserCollector collector)
    {
      this.myCollector = collector;
    }
    
    public void CoverageTreeNodeCollapsed(CoverageNodeKind nodeKind)
    {
      // The node kind's string text is what gets logged. It is expected to match a name from
      // CoverageNodeKind.CollectAllNames(), which is the set the node_type field is declared with.
      myCollector.CoverageTreeNodeCollapsed(nodeKind.ToString());
    }
    
    public void CoverageTreeNodeExpanded(CoverageNodeKind nodeKind)
    {
      myCollector.CoverageTreeNodeExpanded(nodeKind.ToString());
    }
    
    public void CoverageTreeNodeClicked(CoverageNodeKind nodeKind, ClickButtonType buttonType)
    {
      myCollector.NodeClicked(nodeKind.ToString(), buttonType);
    }
    
    public void CoverageTreeNodeKeyPressed(CoverageNodeKind nodeKind, KeyType keyType)
    {
      myCollector.NodeKeyPressed(nodeKind.ToString(), keyType);
    }
    
    public void CoverageTreeNodeExcluded(CoverageNodeKind nodeKind, ExcludeType excludeType, bool excluded)
    {
      myCollector.CoverageTreeNodeExcluded(nodeKind.ToString(), excludeType, excluded);
    }
    
    public void ReportExportingStarted(ReportType reportType)
    {
      myCollector.ExportReportStarted(reportType);
    }
    
    public void ReportExportingFinished(ReportType reportType, bool created, bool opened, TimeSpan duration)
    {
      // TotalMilliseconds is a double, and the cast truncates toward zero. A duration of 1.9 ms
      // logs 1, and 2.75 s logs 2750.
      myCollector.ExportReportFinished(reportType, created, opened, (long) duration.TotalMilliseconds);
    }
  }
  
  /// <summary>
  /// Owns the dotnet.dotcover.coverage_browser event group, version 1. All event ids and fields are
  /// readonly and are set once in the constructor.
  /// </summary>
  [CounterUsagesCollector(Instantiation.DemandAnyThreadSafe)]
  class CoverageBrowserCollector : CounterUsagesCollector
  {
    private readonly EventLogGroup myEventLogGroup;
    
    private readonly EventId1<string> myCoverageTreeNodeExpanded;
    
    private readonly EventId1<string> myCoverageTreeNodeCollapsed;
    
    private readonly EventId2<string, ClickButtonType> myCoverageTreeNodeClicked;
    
    private readonly EventId2<string, KeyType> myCoverageTreeNodeKeyPressed;
    
    private readonly EventId3<string, ExcludeType, bool> myCoverageTreeNodeExcluded;
    
    private readonly EventId1<ReportType> myExportReportStarted;
    
    /// <summary>
    /// Vararg event: values are passed as field/value pairs built with With, unlike the positional
    /// EventId events above.
    /// </summary>
    private readonly VarargEventId myExportReportFinished;
    
    /// <summary>
    /// These field definitions are stored, unlike the others, because ExportReportFinished needs
    /// them to build the pairs for the vararg event.
    /// </summary>
    private readonly EnumEventField<ReportType> myExportReportTypeField;
    
    private readonly BooleanEventField myExportReportCreatedField;
    
    private readonly BooleanEventField myExportReportOpenedField;
    
    private readonly LongEventField myExportReportTimeField;
    
    public CoverageBrowserCollector(FeatureUsageLogger featureUsageLogger)
    {
      myEventLogGroup = new EventLogGroup("dotnet.dotcover.coverage_browser", "Unit Test Coverage tool window actions", 1, featureUsageLogger);

      // All five tree node events share this one node_type field, so they all accept the same set
      // of names.
      var nodeTypeField = EventFields.String("node_type", "Type of coverage tree node", CoverageNodeKind.CollectAllNames());
      
      myCoverageTreeNodeExpanded = myEventLogGroup.RegisterEvent("coverage_tree_node_expanded", "Coverage tree node was expanded", nodeTypeField);
      myCoverageTreeNodeCollapsed = myEventLogGroup.RegisterEvent("coverage_tree_node_collapsed", "Coverage tree node was collapsed", nodeTypeField);
      
      var buttonTypeField = EventFields.Enum<ClickButtonType>("button_type", "Type of mouse button");

      myCoverageTreeNodeClicked = myEventLogGroup.RegisterEvent("coverage_tree_node_mouse_clicked",
        "Mouse button was clicked on coverage tree node",
        nodeTypeField, buttonTypeField);
      
      var keyTypeField = EventFields.Enum<KeyType>("key_type", "Type of keyboard button");

      myCoverageTreeNodeKeyPressed = myEventLogGroup.RegisterEvent("coverage_tree_node_key_pressed", "Key was pressed on coverage tree node",
        nodeTypeField, keyTypeField);
      
      var excludeTypeField = EventFields.Enum<ExcludeType>("exclude_type", "Type of report excluding");
      // This field records the excluded flag passed to CoverageTreeNodeExcluded.
      var successField = EventFields.Boolean("success", "Node was excluded from coverage tree");

      myCoverageTreeNodeExcluded = myEventLogGroup.RegisterEvent("coverage_tree_node_excluded", "Coverage tree node was excluded",
        nodeTypeField, excludeTypeField, successField);

      myExportReportTypeField = EventFields.Enum<ReportType>("report_type", "Type of report");
      
      myExportReportStarted = myEventLogGroup.RegisterEvent("report_exporting_started", "Report exporting was started",
        myExportReportTypeField);

      myExportReportCreatedField = EventFields.Boolean("created", "Report was created");
      myExportReportOpenedField = EventFields.Boolean("opened", "Report was opened");
      // DurationMs is a predefined long field, which is why the wrapper converts TimeSpan to
      // milliseconds.
      myExportReportTimeField = EventFields.DurationMs;
      
      // ExportReportFinished fills in exactly these four fields.
      myExportReportFinished = myEventLogGroup.RegisterVarargEvent("report_exporting_finished", "Report exporting was finished",
        myExportReportTypeField, myExportReportCreatedField, myExportReportOpenedField, myExportReportTimeField);
    }
    
    public void CoverageTreeNodeCollapsed(string nodeKind)
    {
      myCoverageTreeNodeCollapsed.Log(nodeKind);
    }
    
    public void CoverageTreeNodeExpanded(string nodeKind)
    {
      myCoverageTreeNodeExpanded.Log(nodeKind);
    }
    
    public void NodeClicked(string nodeKind, ClickButtonType buttonType)
    {
      myCoverageTreeNodeClicked.Log(nodeKind, buttonType);
    }
    
    public void NodeKeyPressed(string nodeKind, KeyType keyType)
    {
      myCoverageTreeNodeKeyPressed.Log(nodeKind, keyType);
    }
    
    public void CoverageTreeNodeExcluded(string nodeKind, ExcludeType excludeType, bool excluded)
    {
      myCoverageTreeNodeExcluded.Log(nodeKind, excludeType, excluded);
    }
    
    public void ExportReportStarted(ReportType reportType)
    {
      myExportReportStarted.Log(reportType);
    }
    
    /// <summary>
    /// The success argument is written to the created field; the wrapper passes its created flag
    /// here.
    /// </summary>
    public void ExportReportFinished(ReportType reportType, bool success, bool opened, long durationMs)
    {
      myExportReportFinished.Log(
        myExportReportTypeField.With(reportType),
        myExportReportCreatedField.With(success),
        myExportReportOpenedField.With(opened),
        myExportReportTimeField.With(durationMs));
    }
    
    /// <summary>
    /// Returns the group that holds every event registered in the constructor.
    /// </summary>
    public override EventLogGroup GetGroup()
    {
      return myEventLogGroup;
    }
  }
}
