// MelbeTra disable RedundantEmptyObjectOrCollectionInitializer

using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Util;

#pragma warning disable 1591

namespace JetBrains.Rider.Model.Unity.BackendUnity
{
  /// <summary>
  /// Protocol extension model bundling profiler calls and properties; every child is created in the
  /// private constructor, configured there, and registered under a string key in BindableChildren
  /// so binding reaches it.
  /// </summary>
  public class UnityProfilerModel : RdExtBase
  {
    [NotNull] private readonly RdCall<SampleStackInfo, Unit> _OpenFileBySampleInfo;
    [NotNull] private readonly RdProperty<SelectionState> _SelectionState;
    [NotNull] private readonly RdProperty<UnityProfilerRecordInfo> _CurrentProfilerRecordInfo;
    [NotNull] private readonly RdProperty<MainFrameTimingsAndThreads> _MainThreadTimingsAndThreads;
    [NotNull] private readonly RdCall<ProfilerSnapshotRequest, SnapshotRequestTask> _RequestFrameSnapshot;
    /// <summary>
    /// The same RdCall type is exposed through two interfaces: IRdEndpoint for
    /// OpenFileBySampleInfo, where this side sets a handler, and IRdCall for RequestFrameSnapshot,
    /// where this side starts requests.
    /// </summary>
    [NotNull] public IRdEndpoint<SampleStackInfo, Unit> OpenFileBySampleInfo => _OpenFileBySampleInfo;
    [NotNull] public IViewableProperty<SelectionState> SelectionState => _SelectionState;
    [NotNull] public IViewableProperty<UnityProfilerRecordInfo> CurrentProfilerRecordInfo => _CurrentProfilerRecordInfo;
    [NotNull] public IViewableProperty<MainFrameTimingsAndThreads> MainThreadTimingsAndThreads => _MainThreadTimingsAndThreads;
    [NotNull] public IRdCall<ProfilerSnapshotRequest, SnapshotRequestTask> RequestFrameSnapshot => _RequestFrameSnapshot;
    /// <summary>
    /// Private, so instances come only from the parameterless constructor, which supplies every
    /// child with its serializers.
    /// </summary>
    private UnityProfilerModel([NotNull] RdCall<SampleStackInfo, Unit> openFileBySampleInfo, [NotNull] RdProperty<SelectionState> selectionState, [NotNull] RdProperty<UnityProfilerRecordInfo> currentProfilerRecordInfo, [NotNull] RdProperty<MainFrameTimingsAndThreads> mainThreadTimingsAndThreads, [NotNull] RdCall<ProfilerSnapshotRequest, SnapshotRequestTask> requestFrameSnapshot)
    {
      if (openFileBySampleInfo == null) throw new System.ArgumentNullException("openFileBySampleInfo");
      if (selectionState == null) throw new System.ArgumentNullException("selectionState");
      if (currentProfilerRecordInfo == null) throw new System.ArgumentNullException("currentProfilerRecordInfo");
      if (mainThreadTimingsAndThreads == null) throw new System.ArgumentNullException("mainThreadTimingsAndThreads");
      if (requestFrameSnapshot == null) throw new System.ArgumentNullException("requestFrameSnapshot");
      
      _OpenFileBySampleInfo = openFileBySampleInfo;
      _SelectionState = selectionState;
      _CurrentProfilerRecordInfo = currentProfilerRecordInfo;
      _MainThreadTimingsAndThreads = mainThreadTimingsAndThreads;
      _RequestFrameSnapshot = requestFrameSnapshot;
      
      // OptimizeNested is set on the three properties only; the two calls keep their defaults.
      _SelectionState.OptimizeNested = true;
      _CurrentProfilerRecordInfo.OptimizeNested = true;
      _MainThreadTimingsAndThreads.OptimizeNested = true;
      
      _SelectionState.Async = true;
      _CurrentProfilerRecordInfo.Async = true;
      _MainThreadTimingsAndThreads.Async = true;
      // RequestFrameSnapshot is the only call marked Async; OpenFileBySampleInfo keeps its
      // default.
      _RequestFrameSnapshot.Async = true;
      
      // Null values are allowed, in step with the NullableClass serializers these properties are
      // built with, so a property can hold no selection, record info or timings.
      _SelectionState.ValueCanBeNull = true;
      _CurrentProfilerRecordInfo.ValueCanBeNull = true;
      _MainThreadTimingsAndThreads.ValueCanBeNull = true;
      
      // The string keys must match the peer's model.
      BindableChildren.Add(new KeyValuePair<string, object>("openFileBySampleInfo", _OpenFileBySampleInfo));
      BindableChildren.Add(new KeyValuePair<string, object>("selectionState", _SelectionState));
      BindableChildren.Add(new KeyValuePair<string, object>("currentProfilerRecordInfo", _CurrentProfilerRecordInfo));
      BindableChildren.Add(new KeyValuePair<string, object>("mainThreadTimingsAndThreads", _MainThreadTimingsAndThreads));
      BindableChildren.Add(new KeyValuePair<string, object>("requestFrameSnapshot", _RequestFrameSnapshot));
    }
    
    /// <summary>
    /// Each call gets request and response serializers; OpenFileBySampleInfo answers with Unit, so
    /// ReadVoid and WriteVoid carry no data back.
    /// </summary>
    private UnityProfilerModel() : this(
      new RdCall<SampleStackInfo, Unit>(SampleStackInfo.Read, SampleStackInfo.Write, Serializers.ReadVoid, Serializers.WriteVoid),
      new RdProperty<SelectionState>(ReadSelectionStateNullable, WriteSelectionStateNullable),
      new RdProperty<UnityProfilerRecordInfo>(ReadUnityProfilerRecordInfoNullable, WriteUnityProfilerRecordInfoNullable),
      new RdProperty<MainFrameTimingsAndThreads>(ReadMainFrameTimingsAndThreadsNullable, WriteMainFrameTimingsAndThreadsNullable),
      new RdCall<ProfilerSnapshotRequest, SnapshotRequestTask>(ProfilerSnapshotRequest.Read, ProfilerSnapshotRequest.Write, SnapshotRequestTask.Read, SnapshotRequestTask.Write)
    )
    {}
    /// <summary>
    /// Static fields are initialized before any instance constructor runs, so these wrappers are
    /// ready when the parameterless constructor passes them to the properties.
    /// </summary>
    public static CtxReadDelegate<SelectionState> ReadSelectionStateNullable = SerializersEx.NullableClass(JetBrains.Rider.Model.Unity.SelectionState.Read);
    public static CtxReadDelegate<UnityProfilerRecordInfo> ReadUnityProfilerRecordInfoNullable = SerializersEx.NullableClass(UnityProfilerRecordInfo.Read);
    public static CtxReadDelegate<MainFrameTimingsAndThreads> ReadMainFrameTimingsAndThreadsNullable = SerializersEx.NullableClass(MainFrameTimingsAndThreads.Read);
    public static CtxWriteDelegate<SelectionState> WriteSelectionStateNullable = SerializersEx.NullableClass(JetBrains.Rider.Model.Unity.SelectionState.Write);
    public static CtxWriteDelegate<UnityProfilerRecordInfo> WriteUnityProfilerRecordInfoNullable = SerializersEx.NullableClass(UnityProfilerRecordInfo.Write);
    public static CtxWriteDelegate<MainFrameTimingsAndThreads> WriteMainFrameTimingsAndThreadsNullable = SerializersEx.NullableClass(MainFrameTimingsAndThreads.Write);

    protected override long SerializationHash => -8370226309509967584L;
    /// <summary>
    /// Register points to RegisterDeclaredTypesSerializers, which defers to BackendUnityModel's
    /// registration; RegisterToplevelOnce keeps repeated registrations of that type from running it
    /// twice.
    /// </summary>
    protected override Action<ISerializers> Register => RegisterDeclaredTypesSerializers;
    public static void RegisterDeclaredTypesSerializers(ISerializers serializers)
    {
      serializers.RegisterToplevelOnce(typeof(BackendUnityModel), BackendUnityModel.RegisterDeclaredTypesSerializers);
    }
    /// <summary>
    /// Public entry point; the new model is bound to the given protocol for the length of the
    /// lifetime.
    /// </summary>
    public UnityProfilerModel(Lifetime lifetime, IProtocol protocol) : this()
    {
      // Identify runs before BindTopLevel so the model and its children already have ids derived
      // from the root and this name when binding starts.
      Identify(protocol.Identities, RdId.Root.Mix("UnityProfilerModel"));
      this.BindTopLevel(lifetime, protocol, "UnityProfilerModel");
    }
    /// <summary>
    /// Prints each child under its wire key inside an indented block, in the same order the
    /// children are registered.
    /// </summary>
    public override void Print(PrettyPrinter printer)
    {
      printer.Println("UnityProfilerModel (");
      using (printer.IndentCookie())
      {
        printer.Print("openFileBySampleInfo = "); _OpenFileBySampleInfo.PrintEx(printer); printer.Println();
        printer.Print("selectionState = "); _SelectionState.PrintEx(printer); printer.Println();
        printer.Print("currentProfilerRecordInfo = "); _CurrentProfilerRecordInfo.PrintEx(printer); printer.Println();
        printer.Print("mainThreadTimingsAndThreads = "); _MainThreadTimingsAndThreads.PrintEx(printer); printer.Println();
        printer.Print("requestFrameSnapshot = "); _RequestFrameSnapshot.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    /// <summary>
    /// Renders the same Print output through a single-line printer.
    /// </summary>
    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
}
#pragma warning restore 1591
