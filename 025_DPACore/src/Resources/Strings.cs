/*
 * Exposes the core's localized strings as static properties. Each one is fetched by name from one
 * ResourceManager on every access, with nothing cached here. Culture sets the language for all
 * lookups at once.
 */
using System.Globalization;
using System.Resources;

namespace DPA.Core.Resources
{
  /// <summary>
  /// The core's localized strings, read from Strings.resx.
  /// </summary>
  public static class Strings
  {
    /// <summary>
    /// The base name must match the embedded resource's full name, or lookups fail with
    /// MissingManifestResourceException on first use.
    /// </summary>
    private static readonly ResourceManager ourResourceManager = new ResourceManager("DPA.Core.Resources.Strings", typeof(Strings).Assembly);

    /// <summary>
    /// When left null, ResourceManager falls back to the current UI culture. Setting it affects
    /// every later lookup, from any thread.
    /// </summary>
    public static CultureInfo Culture { get; set; }

    /// <summary>
    /// Returns null for a name the resources do not contain.
    /// </summary>
    private static string Get(string name) => ourResourceManager.GetString(name, Culture);

    /// <summary>
    /// nameof makes each resource key the property's own name. Renaming a property therefore
    /// renames the key it looks up, and the resx entry must be renamed with it.
    /// </summary>
    public static string BytesShort => Get(nameof(BytesShort));
    public static string KiloBytesShort => Get(nameof(KiloBytesShort));
    public static string MegaBytesShort => Get(nameof(MegaBytesShort));
    public static string GigaBytesShort => Get(nameof(GigaBytesShort));
    public static string TeraBytesShort => Get(nameof(TeraBytesShort));
    public static string MillisecondsShort => Get(nameof(MillisecondsShort));
    public static string SecondsShort => Get(nameof(SecondsShort));
    public static string MinutesShort => Get(nameof(MinutesShort));
    public static string Record => Get(nameof(Record));
    public static string Command => Get(nameof(Command));
    public static string Time => Get(nameof(Time));
    public static string Connection => Get(nameof(Connection));
    public static string Issue => Get(nameof(Issue));
    public static string Suppress_AttributeMessageId_Command => Get(nameof(Suppress_AttributeMessageId_Command));
    public static string Suppress_AttributeMessageId_Connection => Get(nameof(Suppress_AttributeMessageId_Connection));
    public static string Suppress_AttributeMessageId_Count => Get(nameof(Suppress_AttributeMessageId_Count));
    public static string Suppress_AttributeMessageId_Duration => Get(nameof(Suppress_AttributeMessageId_Duration));
      public static string IssueNode_Details_Above => Get(nameof(IssueNode_Details_Above));
    public static string IssueNode_Details_AvgExecutionTime => Get(nameof(IssueNode_Details_AvgExecutionTime));
    public static string IssueNode_Details_ConnectionsCount => Get(nameof(IssueNode_Details_ConnectionsCount));
    public static string IssueNode_Details_ExecutionsCount => Get(nameof(IssueNode_Details_ExecutionsCount));
    public static string IssueNode_Details_MaxExecutionTime => Get(nameof(IssueNode_Details_MaxExecutionTime));
    public static string IssueNode_Details_Process => Get(nameof(IssueNode_Details_Process));
    public static string IssueNode_Details_TheSqlCommandWasExecuted => Get(nameof(IssueNode_Details_TheSqlCommandWasExecuted));
    public static string IssueNode_Details_Threshold => Get(nameof(IssueNode_Details_Threshold));
    public static string IssueNode_Details_TotalExecutionTime => Get(nameof(IssueNode_Details_TotalExecutionTime));
    public static string DotTraceApi_UnavailableTitle => Get(nameof(DotTraceApi_UnavailableTitle));
    public static string DotTraceApi_UnavailableMessage => Get(nameof(DotTraceApi_UnavailableMessage));

    /// <summary>The name of the kind of issue, and what it means.</summary>
    public static string IssueTypeFullName(DPA.Core.Model.IssueType type) => Get($"IssueType_{type}_FullName");
    /// <summary>
    /// Builds the key from the enum member's name, e.g. IssueType.Loh gives
    /// IssueType_Loh_Description. Renaming a member changes its key, and a value with no named
    /// member gives a numeric key that matches no entry, so null comes back. IssueTypeFullName
    /// above works the same way with _FullName.
    /// </summary>
    public static string IssueTypeDescription(DPA.Core.Model.IssueType type) => Get($"IssueType_{type}_Description");
  }
}
