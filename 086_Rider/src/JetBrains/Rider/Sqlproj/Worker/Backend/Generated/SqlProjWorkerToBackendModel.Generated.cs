/*
 * Top-level protocol extension shared by the SQL-project worker and the backend. It holds two
 * GUID-keyed maps of loaded and unloaded projects, three async calls, a list of build sessions and
 * two string signals for process output and error. The private parameterless constructor creates
 * every member with its serializers. The public constructor then assigns an identity derived from
 * a fixed name and binds the model top-level to the protocol for the given lifetime. Register
 * exposes the method that adds the model's declared types to the shared serializers.
 */
using JetBrains.Rd.Base;

namespace JetBrains.Rider.Sqlproj.Worker.Backend.Generated
{
  /// <summary>Model of Sqlproj.Worker.</summary>
  /// <remarks>
  /// <br/>Namespace: JetBrains.Rider.Sqlproj.Worker.Backend.Generated
  /// <br/>This is auto-generated file. All changes will be lost on next "Generate" invocation.
  /// </remarks>
  public class SqlProjWorkerToBackendModel : JetBrains.Rd.Base.RdExtBase
  {
    /// <summary>
    /// Guid-keyed map whose values are serialized with RdLoadedSqlProject.Read and Write, as wired
    /// in the parameterless constructor.
    /// </summary>
    [JetBrains.Annotations.NotNull]
    private readonly JetBrains.Rd.Impl.RdMap<System.Guid, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdLoadedSqlProject> _LoadedProjects;
    
    /// <summary>
    /// Companion map for unloaded projects, keyed the same way and serialized with
    /// RdUnloadedSqlProject.Read and Write.
    /// </summary>
    [JetBrains.Annotations.NotNull]
    private readonly JetBrains.Rd.Impl.RdMap<System.Guid, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdUnloadedSqlProject> _UnloadedProjects;
    
    /// <summary>
    /// <br/> async rd call GetSqlCmdVariables (String, List{RdSqlCmdVariable}): void = 
    /// <br/> without attributes
    /// </summary>
    [JetBrains.Annotations.NotNull]
    private readonly JetBrains.Rd.Tasks.RdCall<string, System.Collections.Generic.List<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlCmdVariable>> _GetSqlCmdVariables;
    
    /// <summary>
    /// <br/> async rd call ApplyChanges (RdSqlProjectApplyChangesRequest, RdSqlProjectApplyChangesResult): void = 
    /// <br/> without attributes
    /// </summary>
    [JetBrains.Annotations.NotNull]
    private readonly JetBrains.Rd.Tasks.RdCall<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectApplyChangesRequest, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectApplyChangesResult> _ApplyChanges;
    
    /// <summary>
    /// <br/> async rd call FlushDocuments (Void, Void): void = 
    /// <br/> without attributes
    /// </summary>
    [JetBrains.Annotations.NotNull]
    private readonly JetBrains.Rd.Tasks.RdCall<JetBrains.Core.Unit, JetBrains.Core.Unit> _FlushDocuments;
    
    /// <summary>
    /// List of build sessions; each element is a bindable RdBuildProjectsSession with its own
    /// completion signal.
    /// </summary>
    [JetBrains.Annotations.NotNull]
    private readonly JetBrains.Rd.Impl.RdList<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdBuildProjectsSession> _BuildProjectsSessions;
    
    /// <summary>
    /// Created by field initializers instead of constructor parameters; these run before the
    /// constructor body, so both signals exist when they are added to BindableChildren.
    /// </summary>
    [JetBrains.Annotations.NotNull]
    private readonly JetBrains.Rd.Impl.RdSignal<string> _ProcessStandardOutput = new JetBrains.Rd.Impl.RdSignal<string>(JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString);
    
    [JetBrains.Annotations.NotNull]
    private readonly JetBrains.Rd.Impl.RdSignal<string> _ProcessStandardError = new JetBrains.Rd.Impl.RdSignal<string>(JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString);
    
    /// <summary>
    /// Exposed as ISignal, unlike the maps and list, which are exposed through viewable interfaces.
    /// </summary>
    [JetBrains.Annotations.NotNull]
    public JetBrains.Collections.Viewable.ISignal<string> ProcessStandardOutput => _ProcessStandardOutput;
    
    [JetBrains.Annotations.NotNull]
    public JetBrains.Collections.Viewable.ISignal<string> ProcessStandardError => _ProcessStandardError;
    
    [JetBrains.Annotations.NotNull]
    public JetBrains.Collections.Viewable.IViewableMap<System.Guid, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdLoadedSqlProject> LoadedProjects => _LoadedProjects;
    
    [JetBrains.Annotations.NotNull]
    public JetBrains.Collections.Viewable.IViewableMap<System.Guid, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdUnloadedSqlProject> UnloadedProjects => _UnloadedProjects;
    
    /// <summary>
    /// Calls are exposed as IRdEndpoint, the interface through which the handling side installs its
    /// implementation.
    /// </summary>
    [JetBrains.Annotations.NotNull]
    public JetBrains.Rd.Tasks.IRdEndpoint<string, System.Collections.Generic.List<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlCmdVariable>> GetSqlCmdVariables => _GetSqlCmdVariables;
    
    [JetBrains.Annotations.NotNull]
    public JetBrains.Rd.Tasks.IRdEndpoint<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectApplyChangesRequest, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectApplyChangesResult> ApplyChanges => _ApplyChanges;
    
    [JetBrains.Annotations.NotNull]
    public JetBrains.Rd.Tasks.IRdEndpoint<JetBrains.Core.Unit, JetBrains.Core.Unit> FlushDocuments => _FlushDocuments;
    
    [JetBrains.Annotations.NotNull]
    public JetBrains.Collections.Viewable.IViewableList<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdBuildProjectsSession> BuildProjectsSessions => _BuildProjectsSessions;
    
    private SqlProjWorkerToBackendModel([JetBrains.Annotations.NotNull]JetBrains.Rd.Impl.RdMap<System.Guid, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdLoadedSqlProject> loadedProjects, [JetBrains.Annotations.NotNull]JetBrains.Rd.Impl.RdMap<System.Guid, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdUnloadedSqlProject> unloadedProjects, [JetBrains.Annotations.NotNull]JetBrains.Rd.Tasks.RdCall<string, System.Collections.Generic.List<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlCmdVariable>> getSqlCmdVariables, [JetBrains.Annotations.NotNull]JetBrains.Rd.Tasks.RdCall<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectApplyChangesRequest, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectApplyChangesResult> applyChanges, [JetBrains.Annotations.NotNull]JetBrains.Rd.Tasks.RdCall<JetBrains.Core.Unit, JetBrains.Core.Unit> flushDocuments, [JetBrains.Annotations.NotNull]JetBrains.Rd.Impl.RdList<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdBuildProjectsSession> buildProjectsSessions)
    {
      // Every member except the two process signals must be supplied; those two come from their
      // field initializers.
      if (loadedProjects == null) throw new System.ArgumentNullException("loadedProjects");
      if (unloadedProjects == null) throw new System.ArgumentNullException("unloadedProjects");
      if (getSqlCmdVariables == null) throw new System.ArgumentNullException("getSqlCmdVariables");
      if (applyChanges == null) throw new System.ArgumentNullException("applyChanges");
      if (flushDocuments == null) throw new System.ArgumentNullException("flushDocuments");
      if (buildProjectsSessions == null) throw new System.ArgumentNullException("buildProjectsSessions");
      _LoadedProjects = loadedProjects;
      _UnloadedProjects = unloadedProjects;
      _GetSqlCmdVariables = getSqlCmdVariables;
      _ApplyChanges = applyChanges;
      _FlushDocuments = flushDocuments;
      _BuildProjectsSessions = buildProjectsSessions;
      // All three calls are marked Async, in line with the async rd call declarations on their
      // fields.
      _GetSqlCmdVariables.Async = true;
      _ApplyChanges.Async = true;
      _FlushDocuments.Async = true;
      // Each key names a child within the model; the two process signals are registered here too,
      // so they are bound with the rest even though Print does not list them.
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("loadedProjects", _LoadedProjects));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("unloadedProjects", _UnloadedProjects));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("getSqlCmdVariables", _GetSqlCmdVariables));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("applyChanges", _ApplyChanges));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("flushDocuments", _FlushDocuments));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("buildProjectsSessions", _BuildProjectsSessions));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("processStandardOutput", _ProcessStandardOutput));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("processStandardError", _ProcessStandardError));
    }
    
    /// <summary>
    /// Builds every member with matching serializers: Guid keys for both maps, a string request
    /// with an RdSqlCmdVariable list response for GetSqlCmdVariables, request and result
    /// serializers for ApplyChanges, void serializers for the Unit-typed FlushDocuments, and
    /// RdBuildProjectsSession for the list.
    /// </summary>
    private SqlProjWorkerToBackendModel() : this(
      new JetBrains.Rd.Impl.RdMap<System.Guid, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdLoadedSqlProject>(JetBrains.Rd.Impl.Serializers.ReadGuid, JetBrains.Rd.Impl.Serializers.WriteGuid, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdLoadedSqlProject.Read, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdLoadedSqlProject.Write),
      new JetBrains.Rd.Impl.RdMap<System.Guid, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdUnloadedSqlProject>(JetBrains.Rd.Impl.Serializers.ReadGuid, JetBrains.Rd.Impl.Serializers.WriteGuid, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdUnloadedSqlProject.Read, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdUnloadedSqlProject.Write),
      new JetBrains.Rd.Tasks.RdCall<string, System.Collections.Generic.List<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlCmdVariable>>(JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString, ReadRdSqlCmdVariableList, WriteRdSqlCmdVariableList),
      new JetBrains.Rd.Tasks.RdCall<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectApplyChangesRequest, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectApplyChangesResult>(JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectApplyChangesRequest.Read, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectApplyChangesRequest.Write, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectApplyChangesResult.Read, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectApplyChangesResult.Write),
      new JetBrains.Rd.Tasks.RdCall<JetBrains.Core.Unit, JetBrains.Core.Unit>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid),
      new JetBrains.Rd.Impl.RdList<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdBuildProjectsSession>(JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdBuildProjectsSession.Read, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdBuildProjectsSession.Write, 1L)
    ) {}
    
    #region Equals
    
    protected override long SerializationHash => 3216935868217491279L;
    
    #endregion
    
    #region Registration
    
    /// <summary>
    /// Hands the base class the method that adds this model's declared types to the protocol's
    /// serializers.
    /// </summary>
    protected override System.Action<JetBrains.Rd.ISerializers> Register => RegisterDeclaredTypesSerializers;
    
    public static void RegisterDeclaredTypesSerializers(JetBrains.Rd.ISerializers serializers)
    {
      // Each Read/Write pair is registered with the shared serializers, including the _Unknown
      // variants listed last, so these types can be looked up there by type.
      serializers.Register(JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdLoadedSqlProject.Read, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdLoadedSqlProject.Write);
      serializers.Register(JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdUnloadedSqlProject.Read, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdUnloadedSqlProject.Write);
      serializers.Register(JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjNonDocumentProblem.Read, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjNonDocumentProblem.Write);
      serializers.Register(JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjDocumentProblem.Read, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjDocumentProblem.Write);
      serializers.Register(JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectApplyChangesSucceeded.Read, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectApplyChangesSucceeded.Write);
      serializers.Register(JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectApplyChangesFailed.Read, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectApplyChangesFailed.Write);
      serializers.Register(JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProject_Unknown.Read, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProject_Unknown.Write);
      serializers.Register(JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjProblem_Unknown.Read, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjProblem_Unknown.Write);
      serializers.Register(JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectApplyChangesResult_Unknown.Read, JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectApplyChangesResult_Unknown.Write);
      // The root's types are registered through RegisterToplevelOnce, keyed by the
      // WorkerToRiderRoot type, rather than listed here one by one.
      serializers.RegisterToplevelOnce(typeof(WorkerToRiderRoot), WorkerToRiderRoot.RegisterDeclaredTypesSerializers);
    }
    
    #endregion
    
    #region Constants
    
    #endregion
    
    #region Initialization
    
    /// <summary>
    /// Chains to the parameterless constructor first, so every member exists before identification
    /// and binding.
    /// </summary>
    public SqlProjWorkerToBackendModel(JetBrains.Lifetimes.Lifetime lifetime, JetBrains.Rd.IProtocol protocol) : this()
    {
      // Identity comes from the root id mixed with a fixed name, so it is the same in any process
      // running this code; it is assigned before binding.
      Identify(protocol.Identities, JetBrains.Rd.RdId.Root.Mix("SqlProjWorkerToBackendModel"));
      // Binds the model top-level to the protocol under the same name, for as long as the given
      // lifetime lasts.
      JetBrains.Rd.Base.RdBindableEx.BindTopLevel<SqlProjWorkerToBackendModel>(this, lifetime, protocol, "SqlProjWorkerToBackendModel");
    }
    
    #endregion
    
    #region Primary methods
    
    /// <summary>
    /// Pretty-print the model.
    /// </summary>
    /// <param name="printer">Printer that is being prepared.</param>
    public override void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("SqlProjWorkerToBackendModel (");
      using (printer.IndentCookie())
      {
        printer.Print("loadedProjects = "); _LoadedProjects.PrintEx(printer); printer.Println();
        printer.Print("unloadedProjects = "); _UnloadedProjects.PrintEx(printer); printer.Println();
        printer.Print("getSqlCmdVariables = "); _GetSqlCmdVariables.PrintEx(printer); printer.Println();
        printer.Print("applyChanges = "); _ApplyChanges.PrintEx(printer); printer.Println();
        printer.Print("flushDocuments = "); _FlushDocuments.PrintEx(printer); printer.Println();
        printer.Print("buildProjectsSessions = "); _BuildProjectsSessions.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    
    /// <summary>
    /// <p>Deeply print the model to string considering line printer current position.</p><p>Call this method only for debug purposes and only for models of limited size.</p>
    /// </summary>
    /// <returns>
    /// The string containing the whole tree.
    /// </returns>
    public override string ToString()
    {
      // Renders the tree built by Print on one line; the tree covers the whole model, which is why
      // the summary limits this to debugging and small models.
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    #endregion
    
    #region Static Serializers
    /// <summary>
    /// Composes RdSqlCmdVariable.Read into a list reader that serves as the response deserializer
    /// of GetSqlCmdVariables; the writer below is its counterpart.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<System.Collections.Generic.List<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlCmdVariable>> ReadRdSqlCmdVariableList = JetBrains.Rd.Impl.SerializersEx.List<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlCmdVariable>(JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlCmdVariable.Read);
    public static JetBrains.Rd.CtxWriteDelegate<System.Collections.Generic.List<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlCmdVariable>> WriteRdSqlCmdVariableList = JetBrains.Rd.Impl.SerializersEx.List<JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlCmdVariable>(JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlCmdVariable.Write);
    #endregion
    #region Sources
    
    #endregion
  }
}
