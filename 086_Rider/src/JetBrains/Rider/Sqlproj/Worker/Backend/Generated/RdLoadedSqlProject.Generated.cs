/*
 * Represents a loaded SQL project on the protocol. It extends RdSqlProject, which holds the
 * project file path, with an SDK flag and four reactive members: an initialization flag, the
 * latest project-model delta, a signal for document changes and a list of problems. The private
 * constructor takes ready-made members, sets OptimizeNested on the two properties and the list,
 * and registers all four as bindable children; the public constructor supplies new ones. Read
 * rebuilds an instance and restores its RdId, and Write emits the same field order.
 */
using JetBrains.Rd.Base;

namespace JetBrains.Rider.Sqlproj.Worker.Backend.Generated
{
  /// <summary>
  /// <p>A sqlproj that has been loaded by a language service and is ready for use in Rider. </p>
  /// <br/>
  /// <br/>Namespace: JetBrains.Rider.Sqlproj.Worker.Backend.Generated
  /// <br/>This is auto-generated file. All changes will be lost on next "Generate" invocation.
  /// </summary>
  public sealed class RdLoadedSqlProject : JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProject
  {
    /// <summary>
    /// Backing fields stay private; callers reach the two properties and the list through the
    /// read-only viewable interfaces exposed below.
    /// </summary>
    [JetBrains.Annotations.NotNull]
    private readonly JetBrains.Rd.Impl.RdProperty<bool> _Initialized;
    
    [JetBrains.Annotations.NotNull]
    private readonly JetBrains.Rd.Impl.RdProperty<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectChanges> _ProjectModelDelta;
    
    [JetBrains.Annotations.NotNull]
    private readonly JetBrains.Rd.Impl.RdSignal<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdDocumentChange> _DocumentChange;
    
    [JetBrains.Annotations.NotNull]
    private readonly JetBrains.Rd.Impl.RdList<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjProblem> _Problems;
    
    /// <summary>
    /// Plain bool fixed at construction and sent once by Write; unlike the four members below it is
    /// not registered as a bindable child.
    /// </summary>
    public bool IsSdkBased { get; private set; }
    
    [JetBrains.Annotations.NotNull]
    public JetBrains.Collections.Viewable.IViewableProperty<bool> Initialized => _Initialized;
    
    [JetBrains.Annotations.NotNull]
    public JetBrains.Collections.Viewable.IViewableProperty<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectChanges> ProjectModelDelta => _ProjectModelDelta;
    
    [JetBrains.Annotations.NotNull]
    public void DocumentChange(JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdDocumentChange value)
    {
      _DocumentChange.Fire(value);
    }
    
    [JetBrains.Annotations.NotNull]
    public JetBrains.Collections.Viewable.IViewableList<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjProblem> Problems => _Problems;
    
    private RdLoadedSqlProject(bool isSdkBased, [JetBrains.Annotations.NotNull]JetBrains.Rd.Impl.RdProperty<bool> initialized, [JetBrains.Annotations.NotNull]JetBrains.Rd.Impl.RdProperty<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectChanges> projectModelDelta, [JetBrains.Annotations.NotNull]JetBrains.Rd.Impl.RdSignal<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdDocumentChange> documentChange, [JetBrains.Annotations.NotNull]JetBrains.Rd.Impl.RdList<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjProblem> problems, [JetBrains.Annotations.NotNull]string projectFilePath) : base(projectFilePath)
    {
      // The base constructor has already stored projectFilePath before these checks run.
      if (initialized == null) throw new System.ArgumentNullException("initialized");
      if (projectModelDelta == null) throw new System.ArgumentNullException("projectModelDelta");
      if (documentChange == null) throw new System.ArgumentNullException("documentChange");
      if (problems == null) throw new System.ArgumentNullException("problems");
      IsSdkBased = isSdkBased;
      _Initialized = initialized;
      _ProjectModelDelta = projectModelDelta;
      _DocumentChange = documentChange;
      _Problems = problems;
      // OptimizeNested is set on both properties and the list, but not on the signal.
      _Initialized.OptimizeNested = true;
      _ProjectModelDelta.OptimizeNested = true;
      _Problems.OptimizeNested = true;
      // Keys name each child within this project's bindable tree; Print uses the same names.
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("initialized", _Initialized));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("projectModelDelta", _ProjectModelDelta));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("documentChange", _DocumentChange));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("problems", _Problems));
    }
    
    /// <summary>
    /// Creates each member with its serializers: bool for Initialized, RdSqlProjectChanges for the
    /// delta, RdDocumentChange for the signal and RdSqlProjProblem for the list.
    /// </summary>
    public RdLoadedSqlProject(bool isSdkBased, [JetBrains.Annotations.NotNull]string projectFilePath) : this(
      isSdkBased,
      new JetBrains.Rd.Impl.RdProperty<bool>(JetBrains.Rd.Impl.Serializers.ReadBool, JetBrains.Rd.Impl.Serializers.WriteBool),
      new JetBrains.Rd.Impl.RdProperty<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectChanges>(JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectChanges.Read, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectChanges.Write),
      new JetBrains.Rd.Impl.RdSignal<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdDocumentChange>(JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdDocumentChange.Read, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdDocumentChange.Write),
      new JetBrains.Rd.Impl.RdList<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjProblem>(JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjProblem.Read, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjProblem.Write, 1L),
      projectFilePath
    ) {}
    
    #region Serializer
    
    /// <summary>
    /// The new modifier hides the inherited static Read; code that names the base type gets the
    /// base type's delegate, not this one.
    /// </summary>
    public static new JetBrains.Rd.CtxReadDelegate<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdLoadedSqlProject> Read = (ctx, reader) => 
    {
      var id = JetBrains.Rd.RdId.Read(reader);
      // The base-class path is read right after the id and before this type's own fields; Write
      // emits the same sequence, so the two must change together.
      string projectFilePath = reader.ReadString();
      bool isSdkBased = reader.ReadBool();
      var initialized = JetBrains.Rd.Impl.RdProperty<bool>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadBool, JetBrains.Rd.Impl.Serializers.WriteBool);
      var projectModelDelta = JetBrains.Rd.Impl.RdProperty<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectChanges>.Read(ctx, reader, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectChanges.Read, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectChanges.Write);
      var documentChange = JetBrains.Rd.Impl.RdSignal<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdDocumentChange>.Read(ctx, reader, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdDocumentChange.Read, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdDocumentChange.Write);
      var problems = JetBrains.Rd.Impl.RdList<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjProblem>.Read(ctx, reader, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjProblem.Read, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjProblem.Write);
      // Constructor argument order (SDK flag first, path last) differs from wire order; the local
      // names keep each value in its right slot.
      var _result = new JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdLoadedSqlProject(isSdkBased, initialized, projectModelDelta, documentChange, problems, projectFilePath);
      return _result.WithId(id);
    };
    
    public static new JetBrains.Rd.CtxWriteDelegate<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdLoadedSqlProject> Write = (ctx, writer, value) => 
    {
      // Mirrors Read: id, path, SDK flag, then initialized, delta, document-change signal and
      // problems.
      value.RdId.Write(writer);
      writer.Write(value.ProjectFilePath);
      writer.Write(value.IsSdkBased);
      JetBrains.Rd.Impl.RdProperty<bool>.Write(ctx, writer, value._Initialized);
      JetBrains.Rd.Impl.RdProperty<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectChanges>.Write(ctx, writer, value._ProjectModelDelta);
      JetBrains.Rd.Impl.RdSignal<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdDocumentChange>.Write(ctx, writer, value._DocumentChange);
      JetBrains.Rd.Impl.RdList<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjProblem>.Write(ctx, writer, value._Problems);
    };
    #endregion
    
    #region Equals
    
    #endregion
    
    #region Primary methods
    
    public override string ToString()
    {
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    public override void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdLoadedSqlProject (");
      using (printer.IndentCookie())
      {
        // Print lists the base path last, unlike the wire order, where it comes right after the
        // id.
        printer.Print("isSdkBased = "); IsSdkBased.PrintEx(printer); printer.Println();
        printer.Print("initialized = "); _Initialized.PrintEx(printer); printer.Println();
        printer.Print("projectModelDelta = "); _ProjectModelDelta.PrintEx(printer); printer.Println();
        printer.Print("documentChange = "); _DocumentChange.PrintEx(printer); printer.Println();
        printer.Print("problems = "); _Problems.PrintEx(printer); printer.Println();
        printer.Print("projectFilePath = "); ProjectFilePath.PrintEx(printer); printer.Println();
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
