/*
 * Describes one build request as a protocol-bindable object: a list of project GUIDs plus a signal
 * through which the outcome is reported as an RdBuildStatus. The public constructor creates a
 * fresh signal. The static Read delegate rebuilds a session from the stream and restores its RdId,
 * and Write emits the same three items in the same order. The signal is registered as a bindable
 * child, so it is bound along with the session, and Completed fires it.
 */
using JetBrains.Rd.Base;

namespace JetBrains.Rider.Sqlproj.Worker.Backend.Generated
{
  /// <summary>
  /// <br/>Namespace: JetBrains.Rider.Sqlproj.Worker.Backend.Generated
  /// <br/>This is auto-generated file. All changes will be lost on next "Generate" invocation.
  /// </summary>
  public sealed class RdBuildProjectsSession : JetBrains.Rd.Base.RdBindableBase
  {
    /// <summary>
    /// Signal carrying the build outcome; it is built with the enum serializers declared below and
    /// is reachable from outside only through Completed.
    /// </summary>
    [JetBrains.Annotations.NotNull]
    private readonly JetBrains.Rd.Impl.RdSignal<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdBuildStatus> _Completed;
    
    [JetBrains.Annotations.NotNull]
    public System.Collections.Generic.List<System.Guid> ProjectIds { get; private set; }
    
    [JetBrains.Annotations.NotNull]
    public void Completed(JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdBuildStatus value)
    {
      // Fires the signal that the constructor registered under the key "completed".
      _Completed.Fire(value);
    }
    
    private RdBuildProjectsSession([JetBrains.Annotations.NotNull]System.Collections.Generic.List<System.Guid> projectIds, [JetBrains.Annotations.NotNull]JetBrains.Rd.Impl.RdSignal<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdBuildStatus> completed)
    {
      if (projectIds == null) throw new System.ArgumentNullException("projectIds");
      if (completed == null) throw new System.ArgumentNullException("completed");
      ProjectIds = projectIds;
      _Completed = completed;
      // Registering under the key "completed" puts the signal into this object's bindable tree, so
      // it is identified and bound together with the session.
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("completed", _Completed));
    }
    
    /// <summary>
    /// Builds a session with a new signal wired to ReadRdBuildStatus and WriteRdBuildStatus; static
    /// fields are initialized before any instance exists, so both delegates are set by the time
    /// this runs.
    /// </summary>
    public RdBuildProjectsSession([JetBrains.Annotations.NotNull]System.Collections.Generic.List<System.Guid> projectIds) : this(
      projectIds,
      new JetBrains.Rd.Impl.RdSignal<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdBuildStatus>(ReadRdBuildStatus, WriteRdBuildStatus)
    ) {}
    
    #region Serializer
    
    public static JetBrains.Rd.CtxReadDelegate<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdBuildProjectsSession> Read = (ctx, reader) => 
    {
      // Wire order is id, project list, signal; Write emits the same order, and changing one
      // without the other misaligns every value read after the change.
      var id = JetBrains.Rd.RdId.Read(reader);
      // ReadGuidList is declared further down, but the lambda body looks it up only when invoked,
      // after all static initializers have run.
      var projectIds = ReadGuidList(ctx, reader);
      var completed = JetBrains.Rd.Impl.RdSignal<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdBuildStatus>.Read(ctx, reader, ReadRdBuildStatus, WriteRdBuildStatus);
      var _result = new JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdBuildProjectsSession(projectIds, completed);
      // WithId gives the rebuilt session the identity read from the stream instead of leaving it
      // without one.
      return _result.WithId(id);
    };
    /// <summary>
    /// Composes the single-Guid reader into a list reader; the matching writer is WriteGuidList.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<System.Collections.Generic.List<System.Guid>> ReadGuidList = JetBrains.Rd.Impl.SerializersEx.List<System.Guid>(JetBrains.Rd.Impl.Serializers.ReadGuid);
    public static JetBrains.Rd.CtxReadDelegate<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdBuildStatus> ReadRdBuildStatus = JetBrains.Rd.Impl.Serializers.ReadEnum<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdBuildStatus>;
    
    public static JetBrains.Rd.CtxWriteDelegate<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdBuildProjectsSession> Write = (ctx, writer, value) => 
    {
      value.RdId.Write(writer);
      WriteGuidList(ctx, writer, value.ProjectIds);
      // The signal writes its own representation; Read reconstructs it with the same pair of enum
      // serializers.
      JetBrains.Rd.Impl.RdSignal<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdBuildStatus>.Write(ctx, writer, value._Completed);
    };
    public static JetBrains.Rd.CtxWriteDelegate<System.Collections.Generic.List<System.Guid>> WriteGuidList = JetBrains.Rd.Impl.SerializersEx.List<System.Guid>(JetBrains.Rd.Impl.Serializers.WriteGuid);
    public static JetBrains.Rd.CtxWriteDelegate<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdBuildStatus> WriteRdBuildStatus = JetBrains.Rd.Impl.Serializers.WriteEnum<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdBuildStatus>;
    #endregion
    
    #region Equals
    
    #endregion
    
    #region Primary methods
    
    public override string ToString()
    {
      // Print lays out a tree with indentation; ToString renders that tree through a single-line
      // printer.
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    public override void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdBuildProjectsSession (");
      using (printer.IndentCookie())
      {
        printer.Print("projectIds = "); ProjectIds.PrintEx(printer); printer.Println();
        printer.Print("completed = "); _Completed.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    #endregion
    
    #region Static Serializers
    #endregion
    #region Sources
    
    #endregion
  }
}
