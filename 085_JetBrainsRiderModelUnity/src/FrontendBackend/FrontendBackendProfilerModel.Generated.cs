/*
 * Carries Unity profiler state between the frontend and the backend as one Rd extension. It holds
 * thirteen members: five signals and eight synchronized properties. Two of the signals (snapshot
 * requests and navigation by qualified name) and all eight properties (current snapshot,
 * selection, record info, frame timings, and integration and gutter-mark settings) are open to
 * callers. The other three are logging signals that callers can only fire. Callers obtain the
 * instance through GetFrontendBackendProfilerModel, which creates it once per
 * FrontendBackendModel. The internal constructor builds each member with its serializer pair, and
 * the private constructor validates, configures and registers them. Static delegates supply the
 * nullable and enum serializers the members need.
 */
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Collections.Viewable;

namespace JetBrains.Rider.Model.Unity.FrontendBackend
{
  /// <summary>
  /// Derives from RdExtBase so it can hang off a parent model as a named extension; each member is
  /// identified by the name it is registered under in BindableChildren.
  /// </summary>
  public class FrontendBackendProfilerModel : JetBrains.Rd.Base.RdExtBase
  {
    //constructor
    private FrontendBackendProfilerModel(
      [JetBrains.Annotations.NotNull] JetBrains.Rd.Impl.RdSignal<ProfilerSnapshotRequest> updateUnityProfilerSnapshotData,
      [JetBrains.Annotations.NotNull] JetBrains.Rd.Impl.RdSignal<System.String> navigateByQualifiedName,
      [JetBrains.Annotations.NotNull] JetBrains.Rd.Impl.RdProperty<FrontendModelSnapshot> currentSnapshot,
      [JetBrains.Annotations.NotNull] JetBrains.Rd.Impl.RdProperty<SelectionState> selectionState,
      [JetBrains.Annotations.NotNull] JetBrains.Rd.Impl.RdProperty<UnityProfilerRecordInfo> currentProfilerRecordInfo,
      [JetBrains.Annotations.NotNull] JetBrains.Rd.Impl.RdProperty<MainFrameTimingsAndThreads> mainThreadTimingsAndThreads,
      [JetBrains.Annotations.NotNull] JetBrains.Rd.Impl.RdProperty<System.Boolean> isIntegrationEnable,
      [JetBrains.Annotations.NotNull] JetBrains.Rd.Impl.RdProperty<FetchingMode> fetchingMode,
      [JetBrains.Annotations.NotNull] JetBrains.Rd.Impl.RdProperty<System.Boolean> isGutterMarksEnabled,
      [JetBrains.Annotations.NotNull] JetBrains.Rd.Impl.RdProperty<ProfilerGutterMarkRenderSettings> gutterMarksRenderSettings,
      [JetBrains.Annotations.NotNull] JetBrains.Rd.Impl.RdSignal<System.Int32> logSelectedFrameInUnityProfiler,
      [JetBrains.Annotations.NotNull] JetBrains.Rd.Impl.RdSignal<JetBrains.Core.Unit> logNavigatedFromUnityProfiler,
      [JetBrains.Annotations.NotNull] JetBrains.Rd.Impl.RdSignal<LogSnapshotFetchedArgs> logSnapshotFetched
    )
    {
      // All null checks run before any field is assigned, so an ArgumentNullException leaves no
      // partly configured instance behind.
      if (updateUnityProfilerSnapshotData == null) throw new System.ArgumentNullException(nameof(updateUnityProfilerSnapshotData));
      if (navigateByQualifiedName == null) throw new System.ArgumentNullException(nameof(navigateByQualifiedName));
      if (currentSnapshot == null) throw new System.ArgumentNullException(nameof(currentSnapshot));
      if (selectionState == null) throw new System.ArgumentNullException(nameof(selectionState));
      if (currentProfilerRecordInfo == null) throw new System.ArgumentNullException(nameof(currentProfilerRecordInfo));
      if (mainThreadTimingsAndThreads == null) throw new System.ArgumentNullException(nameof(mainThreadTimingsAndThreads));
      if (isIntegrationEnable == null) throw new System.ArgumentNullException(nameof(isIntegrationEnable));
      if (fetchingMode == null) throw new System.ArgumentNullException(nameof(fetchingMode));
      if (isGutterMarksEnabled == null) throw new System.ArgumentNullException(nameof(isGutterMarksEnabled));
      if (gutterMarksRenderSettings == null) throw new System.ArgumentNullException(nameof(gutterMarksRenderSettings));
      if (logSelectedFrameInUnityProfiler == null) throw new System.ArgumentNullException(nameof(logSelectedFrameInUnityProfiler));
      if (logNavigatedFromUnityProfiler == null) throw new System.ArgumentNullException(nameof(logNavigatedFromUnityProfiler));
      if (logSnapshotFetched == null) throw new System.ArgumentNullException(nameof(logSnapshotFetched));
      
      _UpdateUnityProfilerSnapshotData = updateUnityProfilerSnapshotData;
      _NavigateByQualifiedName = navigateByQualifiedName;
      _CurrentSnapshot = currentSnapshot;
      _SelectionState = selectionState;
      _CurrentProfilerRecordInfo = currentProfilerRecordInfo;
      _MainThreadTimingsAndThreads = mainThreadTimingsAndThreads;
      _IsIntegrationEnable = isIntegrationEnable;
      _FetchingMode = fetchingMode;
      _IsGutterMarksEnabled = isGutterMarksEnabled;
      _GutterMarksRenderSettings = gutterMarksRenderSettings;
      _LogSelectedFrameInUnityProfiler = logSelectedFrameInUnityProfiler;
      _LogNavigatedFromUnityProfiler = logNavigatedFromUnityProfiler;
      _LogSnapshotFetched = logSnapshotFetched;
      // OptimizeNested is set only on the eight properties; none of the five signals gets it here.
      _CurrentSnapshot.OptimizeNested = true;
      _SelectionState.OptimizeNested = true;
      _CurrentProfilerRecordInfo.OptimizeNested = true;
      _MainThreadTimingsAndThreads.OptimizeNested = true;
      _IsIntegrationEnable.OptimizeNested = true;
      _FetchingMode.OptimizeNested = true;
      _IsGutterMarksEnabled.OptimizeNested = true;
      _GutterMarksRenderSettings.OptimizeNested = true;
      // Async is turned on for every member, signals and properties alike, relaxing Rd's
      // requirement that they be used only on the protocol scheduler's thread.
      _UpdateUnityProfilerSnapshotData.Async = true;
      _NavigateByQualifiedName.Async = true;
      _CurrentSnapshot.Async = true;
      _SelectionState.Async = true;
      _CurrentProfilerRecordInfo.Async = true;
      _MainThreadTimingsAndThreads.Async = true;
      _IsIntegrationEnable.Async = true;
      _FetchingMode.Async = true;
      _IsGutterMarksEnabled.Async = true;
      _GutterMarksRenderSettings.Async = true;
      _LogSelectedFrameInUnityProfiler.Async = true;
      _LogNavigatedFromUnityProfiler.Async = true;
      _LogSnapshotFetched.Async = true;
      // Only these four class-valued properties accept null, matching the Nullable serializers
      // they are built with; the two bool and two enum properties keep rejecting null.
      _CurrentSnapshot.ValueCanBeNull = true;
      _SelectionState.ValueCanBeNull = true;
      _CurrentProfilerRecordInfo.ValueCanBeNull = true;
      _MainThreadTimingsAndThreads.ValueCanBeNull = true;
      // The string keys identify each member when the extension binds and label it in Print. They
      // must stay the same as the names the peer model uses, or values will not reach the matching
      // member on the other side.
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("updateUnityProfilerSnapshotData", _UpdateUnityProfilerSnapshotData));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("navigateByQualifiedName", _NavigateByQualifiedName));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("currentSnapshot", _CurrentSnapshot));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("selectionState", _SelectionState));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("currentProfilerRecordInfo", _CurrentProfilerRecordInfo));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("mainThreadTimingsAndThreads", _MainThreadTimingsAndThreads));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("isIntegrationEnable", _IsIntegrationEnable));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("fetchingMode", _FetchingMode));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("isGutterMarksEnabled", _IsGutterMarksEnabled));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("gutterMarksRenderSettings", _GutterMarksRenderSettings));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("logSelectedFrameInUnityProfiler", _LogSelectedFrameInUnityProfiler));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("logNavigatedFromUnityProfiler", _LogNavigatedFromUnityProfiler));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("logSnapshotFetched", _LogSnapshotFetched));
    }
    
    /// <summary>
    /// Builds each member with a reader and writer pair. Strings, bools, ints and Unit use Rd's
    /// stock serializers, and the four class properties use the Nullable wrappers defined below.
    /// The two enum properties use ReadFetchingMode/WriteFetchingMode and the gutter-mark pair.
    /// Being internal, this constructor is reached from outside the assembly only through
    /// GetFrontendBackendProfilerModel.
    /// </summary>
    internal FrontendBackendProfilerModel() : this(
      new JetBrains.Rd.Impl.RdSignal<ProfilerSnapshotRequest>(ProfilerSnapshotRequest.Read, ProfilerSnapshotRequest.Write),
      new JetBrains.Rd.Impl.RdSignal<System.String>(JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString),
      new JetBrains.Rd.Impl.RdProperty<FrontendModelSnapshot>(ReadFrontendModelSnapshotNullable, WriteFrontendModelSnapshotNullable),
      new JetBrains.Rd.Impl.RdProperty<SelectionState>(ReadSelectionStateNullable, WriteSelectionStateNullable),
      new JetBrains.Rd.Impl.RdProperty<UnityProfilerRecordInfo>(ReadUnityProfilerRecordInfoNullable, WriteUnityProfilerRecordInfoNullable),
      new JetBrains.Rd.Impl.RdProperty<MainFrameTimingsAndThreads>(ReadMainFrameTimingsAndThreadsNullable, WriteMainFrameTimingsAndThreadsNullable),
      new JetBrains.Rd.Impl.RdProperty<System.Boolean>(JetBrains.Rd.Impl.Serializers.ReadBool, JetBrains.Rd.Impl.Serializers.WriteBool),
      new JetBrains.Rd.Impl.RdProperty<FetchingMode>(ReadFetchingMode, WriteFetchingMode),
      new JetBrains.Rd.Impl.RdProperty<System.Boolean>(JetBrains.Rd.Impl.Serializers.ReadBool, JetBrains.Rd.Impl.Serializers.WriteBool),
      new JetBrains.Rd.Impl.RdProperty<ProfilerGutterMarkRenderSettings>(ReadProfilerGutterMarkRenderSettings, WriteProfilerGutterMarkRenderSettings),
      new JetBrains.Rd.Impl.RdSignal<System.Int32>(JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt),
      new JetBrains.Rd.Impl.RdSignal<JetBrains.Core.Unit>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid),
      new JetBrains.Rd.Impl.RdSignal<LogSnapshotFetchedArgs>(LogSnapshotFetchedArgs.Read, LogSnapshotFetchedArgs.Write)

    )
    {}
    
    #region Constants
    
    /// <summary>
    /// Fingerprint of the model's declared shape, used by Rd to detect when the two sides were
    /// built from different model definitions.
    /// </summary>
    protected override long SerializationHash => -1752551369889229192L;
    
    #endregion
    #region Members
    
    /// <summary>
    /// Concrete Rd members stay private. Callers see only ISignal or IViewableProperty views, and
    /// the three log signals have no public accessor at all.
    /// </summary>
    [JetBrains.Annotations.NotNull] private readonly JetBrains.Rd.Impl.RdSignal<ProfilerSnapshotRequest> _UpdateUnityProfilerSnapshotData;
    [JetBrains.Annotations.NotNull] private readonly JetBrains.Rd.Impl.RdSignal<System.String> _NavigateByQualifiedName;
    [JetBrains.Annotations.NotNull] private readonly JetBrains.Rd.Impl.RdProperty<FrontendModelSnapshot> _CurrentSnapshot;
    [JetBrains.Annotations.NotNull] private readonly JetBrains.Rd.Impl.RdProperty<SelectionState> _SelectionState;
    [JetBrains.Annotations.NotNull] private readonly JetBrains.Rd.Impl.RdProperty<UnityProfilerRecordInfo> _CurrentProfilerRecordInfo;
    [JetBrains.Annotations.NotNull] private readonly JetBrains.Rd.Impl.RdProperty<MainFrameTimingsAndThreads> _MainThreadTimingsAndThreads;
    [JetBrains.Annotations.NotNull] private readonly JetBrains.Rd.Impl.RdProperty<System.Boolean> _IsIntegrationEnable;
    [JetBrains.Annotations.NotNull] private readonly JetBrains.Rd.Impl.RdProperty<FetchingMode> _FetchingMode;
    [JetBrains.Annotations.NotNull] private readonly JetBrains.Rd.Impl.RdProperty<System.Boolean> _IsGutterMarksEnabled;
    [JetBrains.Annotations.NotNull] private readonly JetBrains.Rd.Impl.RdProperty<ProfilerGutterMarkRenderSettings> _GutterMarksRenderSettings;
    [JetBrains.Annotations.NotNull] private readonly JetBrains.Rd.Impl.RdSignal<System.Int32> _LogSelectedFrameInUnityProfiler;
    [JetBrains.Annotations.NotNull] private readonly JetBrains.Rd.Impl.RdSignal<JetBrains.Core.Unit> _LogNavigatedFromUnityProfiler;
    [JetBrains.Annotations.NotNull] private readonly JetBrains.Rd.Impl.RdSignal<LogSnapshotFetchedArgs> _LogSnapshotFetched;
    
    /// <summary>
    /// Exposed as ISignal, so callers can both fire snapshot requests and subscribe to them; values
    /// use ProfilerSnapshotRequest's own Read and Write.
    /// </summary>
    [JetBrains.Annotations.NotNull] public JetBrains.Collections.Viewable.ISignal<ProfilerSnapshotRequest> UpdateUnityProfilerSnapshotData => _UpdateUnityProfilerSnapshotData;
    
    [JetBrains.Annotations.NotNull] public JetBrains.Collections.Viewable.ISignal<System.String> NavigateByQualifiedName => _NavigateByQualifiedName;
    
    /// <summary>
    /// May hold null, as configured in the constructor, so subscribers must handle the case where
    /// no snapshot is present.
    /// </summary>
    [JetBrains.Annotations.NotNull] public JetBrains.Collections.Viewable.IViewableProperty<FrontendModelSnapshot> CurrentSnapshot => _CurrentSnapshot;
    
    [JetBrains.Annotations.NotNull] public JetBrains.Collections.Viewable.IViewableProperty<SelectionState> SelectionState => _SelectionState;
    
    [JetBrains.Annotations.NotNull] public JetBrains.Collections.Viewable.IViewableProperty<UnityProfilerRecordInfo> CurrentProfilerRecordInfo => _CurrentProfilerRecordInfo;
    
    [JetBrains.Annotations.NotNull] public JetBrains.Collections.Viewable.IViewableProperty<MainFrameTimingsAndThreads> MainThreadTimingsAndThreads => _MainThreadTimingsAndThreads;
    
    [JetBrains.Annotations.NotNull] public JetBrains.Collections.Viewable.IViewableProperty<System.Boolean> IsIntegrationEnable => _IsIntegrationEnable;
    
    /// <summary>
    /// The enum value crosses the wire through ReadFetchingMode and WriteFetchingMode.
    /// </summary>
    [JetBrains.Annotations.NotNull] public JetBrains.Collections.Viewable.IViewableProperty<FetchingMode> FetchingMode => _FetchingMode;
    
    [JetBrains.Annotations.NotNull] public JetBrains.Collections.Viewable.IViewableProperty<System.Boolean> IsGutterMarksEnabled => _IsGutterMarksEnabled;
    
    [JetBrains.Annotations.NotNull] public JetBrains.Collections.Viewable.IViewableProperty<ProfilerGutterMarkRenderSettings> GutterMarksRenderSettings => _GutterMarksRenderSettings;
    #endregion
    
    #region Methods
    
    /// <summary>
    /// Supplies RegisterDeclaredTypesSerializers as this extension's serializer registration hook.
    /// </summary>
    protected override System.Action<JetBrains.Rd.ISerializers> Register => RegisterDeclaredTypesSerializers;
    
    /// <summary>
    /// Adds the serializers for the two highlighter types to the registry. IdeRoot's registrations
    /// are pulled in through RegisterToplevelOnce, which keeps them from being added again when
    /// IdeRoot has already been registered.
    /// </summary>
    public static void RegisterDeclaredTypesSerializers(JetBrains.Rd.ISerializers serializers)
    {
      serializers.Register(ProfilerHighlighterModel.Read, ProfilerHighlighterModel.Write);
      serializers.Register(JetBrains.Rider.Model.HighlighterRegistration.HighlighterProperties.Read, JetBrains.Rider.Model.HighlighterRegistration.HighlighterProperties.Write);
      serializers.RegisterToplevelOnce(typeof(IdeRoot), IdeRoot.RegisterDeclaredTypesSerializers);
    }
    
    /// <summary>
    /// Each class reader and writer is wrapped with NullableClass so a null value can round-trip.
    /// The four wrapped pairs are used only by the four properties flagged ValueCanBeNull.
    /// </summary>
    public static CtxReadDelegate<FrontendModelSnapshot> ReadFrontendModelSnapshotNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<FrontendModelSnapshot>(FrontendModelSnapshot.Read);
    public static CtxReadDelegate<SelectionState> ReadSelectionStateNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<SelectionState>(JetBrains.Rider.Model.Unity.SelectionState.Read);
    public static CtxReadDelegate<UnityProfilerRecordInfo> ReadUnityProfilerRecordInfoNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<UnityProfilerRecordInfo>(UnityProfilerRecordInfo.Read);
    public static CtxReadDelegate<MainFrameTimingsAndThreads> ReadMainFrameTimingsAndThreadsNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<MainFrameTimingsAndThreads>(MainFrameTimingsAndThreads.Read);
    /// <summary>
    /// The enum delegates pass through to ReadEnum and WriteEnum, so both sides must agree on the
    /// definitions of FetchingMode and ProfilerGutterMarkRenderSettings.
    /// </summary>
    public static CtxReadDelegate<FetchingMode> ReadFetchingMode = (ctx, reader) => JetBrains.Rd.Impl.Serializers.ReadEnum<FetchingMode>(ctx, reader);
    public static CtxReadDelegate<ProfilerGutterMarkRenderSettings> ReadProfilerGutterMarkRenderSettings = (ctx, reader) => JetBrains.Rd.Impl.Serializers.ReadEnum<ProfilerGutterMarkRenderSettings>(ctx, reader);
    public static CtxWriteDelegate<FrontendModelSnapshot> WriteFrontendModelSnapshotNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<FrontendModelSnapshot>(FrontendModelSnapshot.Write);
    public static CtxWriteDelegate<SelectionState> WriteSelectionStateNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<SelectionState>(JetBrains.Rider.Model.Unity.SelectionState.Write);
    public static CtxWriteDelegate<UnityProfilerRecordInfo> WriteUnityProfilerRecordInfoNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<UnityProfilerRecordInfo>(UnityProfilerRecordInfo.Write);
    public static CtxWriteDelegate<MainFrameTimingsAndThreads> WriteMainFrameTimingsAndThreadsNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<MainFrameTimingsAndThreads>(MainFrameTimingsAndThreads.Write);
    public static CtxWriteDelegate<FetchingMode> WriteFetchingMode = (ctx, writer, value) => JetBrains.Rd.Impl.Serializers.WriteEnum<FetchingMode>(ctx, writer, value);
    public static CtxWriteDelegate<ProfilerGutterMarkRenderSettings> WriteProfilerGutterMarkRenderSettings = (ctx, writer, value) => JetBrains.Rd.Impl.Serializers.WriteEnum<ProfilerGutterMarkRenderSettings>(ctx, writer, value);
    
    /// <summary>
    /// Fires the frame-selection log signal with the given int. The three log signals are exposed
    /// only through this method and the two below, so outside code can raise them here but cannot
    /// subscribe through this class.
    /// </summary>
    public void LogSelectedFrameInUnityProfiler([JetBrains.Annotations.NotNull] System.Int32 value)
    {
      _LogSelectedFrameInUnityProfiler.Fire(value);
    }
    
    /// <summary>
    /// Fires with Unit, which ReadVoid and WriteVoid carry without a payload.
    /// </summary>
    public void LogNavigatedFromUnityProfiler()
    {
      _LogNavigatedFromUnityProfiler.Fire();
    }
    
    public void LogSnapshotFetched([JetBrains.Annotations.NotNull] LogSnapshotFetchedArgs value)
    {
      _LogSnapshotFetched.Fire(value);
    }
    
    /// <summary>
    /// Writes a multi-line dump: a header, then every member indented under IndentCookie in the
    /// same order as BindableChildren. The closing parenthesis is printed after the indent scope
    /// ends.
    /// </summary>
    public override void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("FrontendBackendProfilerModel (");
      using (printer.IndentCookie())
      {
        printer.Print("updateUnityProfilerSnapshotData = "); _UpdateUnityProfilerSnapshotData.PrintEx(printer); printer.Println();
        printer.Print("navigateByQualifiedName = "); _NavigateByQualifiedName.PrintEx(printer); printer.Println();
        printer.Print("currentSnapshot = "); _CurrentSnapshot.PrintEx(printer); printer.Println();
        printer.Print("selectionState = "); _SelectionState.PrintEx(printer); printer.Println();
        printer.Print("currentProfilerRecordInfo = "); _CurrentProfilerRecordInfo.PrintEx(printer); printer.Println();
        printer.Print("mainThreadTimingsAndThreads = "); _MainThreadTimingsAndThreads.PrintEx(printer); printer.Println();
        printer.Print("isIntegrationEnable = "); _IsIntegrationEnable.PrintEx(printer); printer.Println();
        printer.Print("fetchingMode = "); _FetchingMode.PrintEx(printer); printer.Println();
        printer.Print("isGutterMarksEnabled = "); _IsGutterMarksEnabled.PrintEx(printer); printer.Println();
        printer.Print("gutterMarksRenderSettings = "); _GutterMarksRenderSettings.PrintEx(printer); printer.Println();
        printer.Print("logSelectedFrameInUnityProfiler = "); _LogSelectedFrameInUnityProfiler.PrintEx(printer); printer.Println();
        printer.Print("logNavigatedFromUnityProfiler = "); _LogNavigatedFromUnityProfiler.PrintEx(printer); printer.Println();
        printer.Print("logSnapshotFetched = "); _LogSnapshotFetched.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    
    /// <summary>
    /// Reuses Print with a SingleLinePrettyPrinter, so the same dump comes back as a single line.
    /// </summary>
    public override string ToString()
    {
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    #endregion
  }
  public static class FrontendBackendModelFrontendBackendProfilerModelEx
  {
    /// <summary>
    /// Returns the extension stored on the given FrontendBackendModel under the key
    /// frontendBackendProfilerModel. The internal constructor runs only when no extension exists
    /// yet, so repeated calls on one parent share one instance.
    /// </summary>
    public static FrontendBackendProfilerModel GetFrontendBackendProfilerModel(this JetBrains.Rider.Model.Unity.FrontendBackend.FrontendBackendModel frontendBackendModel)
    {
      return frontendBackendModel.GetOrCreateExtension("frontendBackendProfilerModel", () => {return new JetBrains.Rider.Model.Unity.FrontendBackend.FrontendBackendProfilerModel();});
    }
  }
}
