/*
 * Describes one publish session as a node in a JetBrains Rd protocol model, so that its state and
 * operations stay in sync with the other side of the connection. Two plain strings are fixed when
 * the session is built. Three reactive properties, two asynchronous calls and two signals are
 * created either by the public constructor, each with its own serializers, or by Read from an
 * incoming stream. Both paths end in the private constructor, which checks the arguments,
 * configures the members and registers them as bindable children. Write emits the fields in
 * exactly the order Read consumes them, and Print and ToString render the same fields for
 * diagnostics.
 */
namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated {
  /// <summary>
  /// Model of a single publish session
  /// </summary>
  public sealed class RdPublishSession : JetBrains.Rd.Base.RdBindableBase {
    //fields
    private readonly JetBrains.Rd.Impl.RdProperty<RdSessionInitializationResult> _InitializationResult;
    /// <summary>
    /// The list value is serialized with the static ReadRdSqlCmdVariableList and
    /// WriteRdSqlCmdVariableList delegates declared further down, rather than with a serializer on
    /// the element type.
    /// </summary>
    private readonly JetBrains.Rd.Impl.RdProperty<System.Collections.Generic.List<RdSqlCmdVariable>> _VariablesInProject;
    private readonly JetBrains.Rd.Impl.RdProperty<RdDeployOptions> _DefaultOptions;
    /// <summary>
    /// The request is a plain string, carried by Serializers.ReadString and WriteString, and the
    /// reply is a whole RdPublishProfile.
    /// </summary>
    private readonly JetBrains.Rd.Tasks.RdCall<string, RdPublishProfile> _UsePublishProfile;
    /// <summary>
    /// The reply type is Unit, so the caller learns only whether saving completed or failed.
    /// </summary>
    private readonly JetBrains.Rd.Tasks.RdCall<RdSaveAsPublishProfileRequest, JetBrains.Core.Unit> _SaveAsPublishProfile;
    /// <summary>
    /// This signal and the one below carry the same RdPublishParameters payload. They differ only
    /// in the name under which each is registered and printed.
    /// </summary>
    private readonly JetBrains.Rd.Impl.RdSignal<RdPublishParameters> _GenerateDeployScript;
    
    private readonly JetBrains.Rd.Impl.RdSignal<RdPublishParameters> _Deploy;
    //primary constructor
    private RdPublishSession(
      string projectFilePath,
      [System.Runtime.InteropServices.Optional] string pathToPublishProfile,
      JetBrains.Rd.Impl.RdProperty<RdSessionInitializationResult> initializationResult,
      JetBrains.Rd.Impl.RdProperty<System.Collections.Generic.List<RdSqlCmdVariable>> variablesInProject,
      JetBrains.Rd.Impl.RdProperty<RdDeployOptions> defaultOptions,
      JetBrains.Rd.Tasks.RdCall<string, RdPublishProfile> usePublishProfile,
      JetBrains.Rd.Tasks.RdCall<RdSaveAsPublishProfileRequest, JetBrains.Core.Unit> saveAsPublishProfile,
      JetBrains.Rd.Impl.RdSignal<RdPublishParameters> generateDeployScript,
      JetBrains.Rd.Impl.RdSignal<RdPublishParameters> deploy
    ) {
      // Every argument is checked except pathToPublishProfile. That one is marked Optional, and
      // its serializers are wrapped to handle null.
      if (projectFilePath == null) throw new System.ArgumentNullException("projectFilePath");
      if (initializationResult == null) throw new System.ArgumentNullException("initializationResult");
      if (variablesInProject == null) throw new System.ArgumentNullException("variablesInProject");
      if (defaultOptions == null) throw new System.ArgumentNullException("defaultOptions");
      if (usePublishProfile == null) throw new System.ArgumentNullException("usePublishProfile");
      if (saveAsPublishProfile == null) throw new System.ArgumentNullException("saveAsPublishProfile");
      if (generateDeployScript == null) throw new System.ArgumentNullException("generateDeployScript");
      if (deploy == null) throw new System.ArgumentNullException("deploy");
      
      
      ProjectFilePath = projectFilePath;
      PathToPublishProfile = pathToPublishProfile;
      _InitializationResult = initializationResult;
      _VariablesInProject = variablesInProject;
      _DefaultOptions = defaultOptions;
      _UsePublishProfile = usePublishProfile;
      _SaveAsPublishProfile = saveAsPublishProfile;
      _GenerateDeployScript = generateDeployScript;
      _Deploy = deploy;
      
      // OptimizeNested is set on the three properties only, not on the calls or signals.
      _InitializationResult.OptimizeNested = true;
      _VariablesInProject.OptimizeNested = true;
      _DefaultOptions.OptimizeNested = true;
      
      // Both calls are flagged Async here, while the signals are left as constructed.
      _UsePublishProfile.Async = true;
      _SaveAsPublishProfile.Async = true;
      // Each reactive member is registered under a name so that binding the session also binds it.
      // The two string fields are not registered because they are plain values.
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("initializationResult", _InitializationResult));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("variablesInProject", _VariablesInProject));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("defaultOptions", _DefaultOptions));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("usePublishProfile", _UsePublishProfile));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("saveAsPublishProfile", _SaveAsPublishProfile));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("generateDeployScript", _GenerateDeployScript));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("deploy", _Deploy));
    }
    //secondary constructor
    public RdPublishSession(
      string projectFilePath,
      string pathToPublishProfile = null
    ) : this(
      projectFilePath,
      pathToPublishProfile,
      new JetBrains.Rd.Impl.RdProperty<RdSessionInitializationResult>(RdSessionInitializationResult.Read, RdSessionInitializationResult.Write),
      new JetBrains.Rd.Impl.RdProperty<System.Collections.Generic.List<RdSqlCmdVariable>>(ReadRdSqlCmdVariableList, WriteRdSqlCmdVariableList),
      new JetBrains.Rd.Impl.RdProperty<RdDeployOptions>(RdDeployOptions.Read, RdDeployOptions.Write),
      new JetBrains.Rd.Tasks.RdCall<string, RdPublishProfile>(JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString, RdPublishProfile.Read, RdPublishProfile.Write),
      new JetBrains.Rd.Tasks.RdCall<RdSaveAsPublishProfileRequest, JetBrains.Core.Unit>(RdSaveAsPublishProfileRequest.Read, RdSaveAsPublishProfileRequest.Write, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid),
      new JetBrains.Rd.Impl.RdSignal<RdPublishParameters>(RdPublishParameters.Read, RdPublishParameters.Write),
      new JetBrains.Rd.Impl.RdSignal<RdPublishParameters>(RdPublishParameters.Read, RdPublishParameters.Write)
    ) {}
    //custom equals trait
    //custom hashCode trait
    
    //reader
    public static JetBrains.Rd.CtxReadDelegate<RdPublishSession> Read = (ctx, reader) => {
      // The read order must match Write field by field: the id, the two strings, the three
      // properties, the two calls and then the two signals. Swapping any two steps on only one
      // side would misread every later field.
      var _id = JetBrains.Rd.RdId.Read(reader);
      var projectFilePath = reader.ReadString();
      // The profile path goes through the nullable wrapper, so a session written with a null path
      // is read back with a null path.
      var pathToPublishProfile = ReadStringNullable(ctx, reader);
      // Each member is rebuilt with the same serializer pair that the public constructor passes,
      // so a deserialized member reads and writes values the same way as a freshly created one.
      var initializationResult = JetBrains.Rd.Impl.RdProperty<RdSessionInitializationResult>.Read(ctx, reader, RdSessionInitializationResult.Read, RdSessionInitializationResult.Write);
      var variablesInProject = JetBrains.Rd.Impl.RdProperty<System.Collections.Generic.List<RdSqlCmdVariable>>.Read(ctx, reader, ReadRdSqlCmdVariableList, WriteRdSqlCmdVariableList);
      var defaultOptions = JetBrains.Rd.Impl.RdProperty<RdDeployOptions>.Read(ctx, reader, RdDeployOptions.Read, RdDeployOptions.Write);
      var usePublishProfile = JetBrains.Rd.Tasks.RdCall<string, RdPublishProfile>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString, RdPublishProfile.Read, RdPublishProfile.Write);
      var saveAsPublishProfile = JetBrains.Rd.Tasks.RdCall<RdSaveAsPublishProfileRequest, JetBrains.Core.Unit>.Read(ctx, reader, RdSaveAsPublishProfileRequest.Read, RdSaveAsPublishProfileRequest.Write, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
      var generateDeployScript = JetBrains.Rd.Impl.RdSignal<RdPublishParameters>.Read(ctx, reader, RdPublishParameters.Read, RdPublishParameters.Write);
      var deploy = JetBrains.Rd.Impl.RdSignal<RdPublishParameters>.Read(ctx, reader, RdPublishParameters.Read, RdPublishParameters.Write);
      // The private constructor takes the members just read instead of creating fresh ones. WithId
      // then stamps the id read in the first step, so the new object carries the identity sent by
      // the writer.
      return JetBrains.Rd.Base.RdReactiveEx.WithId(new RdPublishSession(projectFilePath, pathToPublishProfile, initializationResult, variablesInProject, defaultOptions, usePublishProfile, saveAsPublishProfile, generateDeployScript, deploy), _id);
    };
    /// <summary>
    /// NullableClass adapts the plain string reader to the nullable case. It is needed only for
    /// PathToPublishProfile, because ProjectFilePath is rejected when null.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<string> ReadStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<string>(JetBrains.Rd.Impl.Serializers.ReadString);
    /// <summary>
    /// This static field and its writer counterpart are declared after Read and the constructors,
    /// but they are read only when a lambda runs or an instance is created, by which time every
    /// static initializer has run.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<System.Collections.Generic.List<RdSqlCmdVariable>> ReadRdSqlCmdVariableList = JetBrains.Rd.Impl.SerializersEx.List<RdSqlCmdVariable>(RdSqlCmdVariable.Read);
    
    //writer
    public static JetBrains.Rd.CtxWriteDelegate<RdPublishSession> Write = (ctx, writer, value) => {
      // The writer mirrors Read: the id goes first, so the reader can attach it to the rebuilt
      // session.
      value.RdId.Write(writer);
      writer.Write(value.ProjectFilePath);
      // The path may be null, so it uses the nullable writer, while ProjectFilePath uses the plain
      // writer.
      WriteStringNullable(ctx, writer, value.PathToPublishProfile);
      JetBrains.Rd.Impl.RdProperty<RdSessionInitializationResult>.Write(ctx, writer, value._InitializationResult);
      JetBrains.Rd.Impl.RdProperty<System.Collections.Generic.List<RdSqlCmdVariable>>.Write(ctx, writer, value._VariablesInProject);
      JetBrains.Rd.Impl.RdProperty<RdDeployOptions>.Write(ctx, writer, value._DefaultOptions);
      JetBrains.Rd.Tasks.RdCall<string, RdPublishProfile>.Write(ctx, writer, value._UsePublishProfile);
      JetBrains.Rd.Tasks.RdCall<RdSaveAsPublishProfileRequest, JetBrains.Core.Unit>.Write(ctx, writer, value._SaveAsPublishProfile);
      JetBrains.Rd.Impl.RdSignal<RdPublishParameters>.Write(ctx, writer, value._GenerateDeployScript);
      JetBrains.Rd.Impl.RdSignal<RdPublishParameters>.Write(ctx, writer, value._Deploy);
    };
    /// <summary>
    /// This is the write-side partner of ReadStringNullable. Both must use the same nullable
    /// encoding, or the reader would misinterpret the bytes.
    /// </summary>
    public static JetBrains.Rd.CtxWriteDelegate<string> WriteStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<string>(JetBrains.Rd.Impl.Serializers.WriteString);
    public static JetBrains.Rd.CtxWriteDelegate<System.Collections.Generic.List<RdSqlCmdVariable>> WriteRdSqlCmdVariableList = JetBrains.Rd.Impl.SerializersEx.List<RdSqlCmdVariable>(RdSqlCmdVariable.Write);
    
    //public
    public string ProjectFilePath { get; private set; }
    /// <summary>
    /// This is null when the session was created without a publish profile path.
    /// </summary>
    public string PathToPublishProfile { get; private set; }
    
    /// <summary>
    /// The three properties are exposed through IViewableProperty, so callers can read, set or
    /// watch the value without reaching the private RdProperty field.
    /// </summary>
    public JetBrains.Collections.Viewable.IViewableProperty<RdSessionInitializationResult> InitializationResult => _InitializationResult;
    
    public JetBrains.Collections.Viewable.IViewableProperty<System.Collections.Generic.List<RdSqlCmdVariable>> VariablesInProject => _VariablesInProject;
    
    public JetBrains.Collections.Viewable.IViewableProperty<RdDeployOptions> DefaultOptions => _DefaultOptions;
    
    /// <summary>
    /// The calls are exposed as IRdEndpoint views, so code using this type installs the handler
    /// that answers requests from the other side.
    /// </summary>
    public JetBrains.Rd.Tasks.IRdEndpoint<string, RdPublishProfile> UsePublishProfile => _UsePublishProfile;
    
    public JetBrains.Rd.Tasks.IRdEndpoint<RdSaveAsPublishProfileRequest, JetBrains.Core.Unit> SaveAsPublishProfile => _SaveAsPublishProfile;
    
    /// <summary>
    /// The signals are exposed only as ISource, so consumers through this property subscribe to
    /// incoming RdPublishParameters values rather than firing them.
    /// </summary>
    public JetBrains.Collections.Viewable.ISource<RdPublishParameters> GenerateDeployScript => _GenerateDeployScript;
    
    public JetBrains.Collections.Viewable.ISource<RdPublishParameters> Deploy => _Deploy;
    //custom methods
    //equals trait
    //hash code trait
    //pretty print
    public override void Print(JetBrains.Rd.Util.PrettyPrinter printer) {
      // Each field is printed under its wire name on its own line, indented inside the parentheses
      // that open and close the session.
      printer.Println("RdPublishSession (");
      using (printer.IndentCookie()) {
        // The two strings go through PrintEx like the reactive members do, so a null
        // PathToPublishProfile still prints without a separate check here.
        printer.Print("projectFilePath = "); ProjectFilePath.PrintEx(printer);
        printer.Println();
        printer.Print("pathToPublishProfile = "); PathToPublishProfile.PrintEx(printer);
        printer.Println();
        printer.Print("initializationResult = "); _InitializationResult.PrintEx(printer);
        printer.Println();
        printer.Print("variablesInProject = "); _VariablesInProject.PrintEx(printer);
        printer.Println();
        printer.Print("defaultOptions = "); _DefaultOptions.PrintEx(printer);
        printer.Println();
        printer.Print("usePublishProfile = "); _UsePublishProfile.PrintEx(printer);
        printer.Println();
        printer.Print("saveAsPublishProfile = "); _SaveAsPublishProfile.PrintEx(printer);
        printer.Println();
        printer.Print("generateDeployScript = "); _GenerateDeployScript.PrintEx(printer);
        printer.Println();
        printer.Print("deploy = "); _Deploy.PrintEx(printer);
        printer.Println();
      }
      printer.Print(")");
    }
    //deconstruct trait
    //deepClone trait
    //contexts
    //threading
    //ToString
    public override string ToString() {
      // Print is reused with a single-line printer, so ToString lists the same fields and values
      // as Print, but on one line.
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
}
