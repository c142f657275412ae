/*
 * Defines the protocol model for one snapshot request. It is a bindable object with seven reactive
 * children and a status enum. Frame index and thread are public as read-only properties. Progress,
 * status, error text and the resulting snapshot are public as writable properties, and there is a
 * start signal. Both constructors funnel into the private one, which checks every child for null,
 * sets flags and registers each child under its wire name. The static Read and Write delegates
 * handle the id and then the children in one fixed order, so the two must change together.
 */
#pragma warning disable 108 // new keyword hiding
#pragma warning disable 162 // unreachable code detected
#pragma warning disable 214 // conversion to *
#pragma warning disable 067 // unused event
// MelbeTra disable EmptyNamespace
// MelbeTra disable InconsistentNaming
// MelbeTra disable AccessToStaticMemberViaDerivedType
// MelbeTra disable PossibleInterfaceMemberAmbiguity
// MelbeTra disable MemberHidesStaticFromOuterClass
// MelbeTra disable UseNameofExpression
// MelbeTra disable SuggestVarOrType_Elsewhere
// MelbeTra disable RedundantNameQualifier
#pragma warning disable 1591
using JetBrains.Annotations;
using JetBrains.Rd.Base;

namespace JetBrains.Rider.Model.Unity.BackendUnity
{
  /// <summary>
  /// <p>Model for a task to acquire and present a profiling snapshot.</p>
  /// </summary>
  public sealed class SnapshotRequestTask : JetBrains.Rd.Base.RdBindableBase
  {
    /// <summary>
    /// The public accessor hands this out typed as IReadonlyProperty, so callers see no setter,
    /// unlike Progress and the properties after it, which use IViewableProperty.
    /// </summary>
    [NotNull] private readonly JetBrains.Rd.Impl.RdProperty<int> _FrameIndex;
    [NotNull]
    public JetBrains.Collections.Viewable.IReadonlyProperty<int> FrameIndex { get { return _FrameIndex; } }

    /// <summary>
    /// Also exposed read-only; it uses ProfilerThread's own Read and Write delegates for its value.
    /// </summary>
    [NotNull] private readonly JetBrains.Rd.Impl.RdProperty<ProfilerThread> _Thread;
    [NotNull]
    public JetBrains.Collections.Viewable.IReadonlyProperty<ProfilerThread> Thread { get { return _Thread; } }

    [NotNull] private readonly JetBrains.Rd.Impl.RdProperty<float> _Progress;
    [NotNull]
    public JetBrains.Collections.Viewable.IViewableProperty<float> Progress { get { return _Progress; } }

    [NotNull] private readonly JetBrains.Rd.Impl.RdProperty<TaskStatus> _Status;
    [NotNull]
    public JetBrains.Collections.Viewable.IViewableProperty<TaskStatus> Status { get { return _Status; } }

    /// <summary>
    /// Holds null when there is no error text, which ValueCanBeNull and the nullable string
    /// serializers chosen for it allow.
    /// </summary>
    [NotNull] private readonly JetBrains.Rd.Impl.RdProperty<string> _ErrorMessage;
    [NotNull]
    public JetBrains.Collections.Viewable.IViewableProperty<string> ErrorMessage { get { return _ErrorMessage; } }

    /// <summary>
    /// May be null until a result exists, allowed the same way as ErrorMessage, through
    /// ValueCanBeNull and the nullable snapshot serializers.
    /// </summary>
    [NotNull] private readonly JetBrains.Rd.Impl.RdProperty<UnityProfilerSnapshot> _Snapshot;
    [NotNull]
    public JetBrains.Collections.Viewable.IViewableProperty<UnityProfilerSnapshot> Snapshot { get { return _Snapshot; } }

    /// <summary>
    /// Carries no payload: Unit values go through the void serializers, so firing it conveys only
    /// that the event happened.
    /// </summary>
    [NotNull] private readonly JetBrains.Rd.Impl.RdSignal<JetBrains.Core.Unit> _StartSignal;
    [NotNull]
    public JetBrains.Collections.Viewable.ISignal<JetBrains.Core.Unit> StartSignal { get { return _StartSignal; } }

    /// <summary>
    /// Shared by the public constructor and by Read, so fresh and deserialized instances get
    /// identical flags and child registration.
    /// </summary>
    private SnapshotRequestTask([NotNull] JetBrains.Rd.Impl.RdProperty<int> frameIndex, [NotNull] JetBrains.Rd.Impl.RdProperty<ProfilerThread> thread, [NotNull] JetBrains.Rd.Impl.RdProperty<float> progress, [NotNull] JetBrains.Rd.Impl.RdProperty<TaskStatus> status, [NotNull] JetBrains.Rd.Impl.RdProperty<string> errorMessage, [NotNull] JetBrains.Rd.Impl.RdProperty<UnityProfilerSnapshot> snapshot, [NotNull] JetBrains.Rd.Impl.RdSignal<JetBrains.Core.Unit> startSignal)
    {
      // Rejects a missing child up front, before any flag is set on it or it is added to
      // BindableChildren.
      if (frameIndex == null) throw new System.ArgumentNullException("frameIndex");
      if (thread == null) throw new System.ArgumentNullException("thread");
      if (progress == null) throw new System.ArgumentNullException("progress");
      if (status == null) throw new System.ArgumentNullException("status");
      if (errorMessage == null) throw new System.ArgumentNullException("errorMessage");
      if (snapshot == null) throw new System.ArgumentNullException("snapshot");
      if (startSignal == null) throw new System.ArgumentNullException("startSignal");
      _FrameIndex = frameIndex;
      _Thread = thread;
      _Progress = progress;
      _Status = status;
      _ErrorMessage = errorMessage;
      _Snapshot = snapshot;
      _StartSignal = startSignal;
      // OptimizeNested is set on all six properties but not on the signal.
      _FrameIndex.OptimizeNested = true;
      _Thread.OptimizeNested = true;
      _Progress.OptimizeNested = true;
      _Status.OptimizeNested = true;
      _ErrorMessage.OptimizeNested = true;
      _Snapshot.OptimizeNested = true;
      // Async is enabled on the four properties after Thread and on the signal; FrameIndex and
      // Thread are left without it.
      _Progress.Async = true;
      _Status.Async = true;
      _ErrorMessage.Async = true;
      _Snapshot.Async = true;
      _StartSignal.Async = true;
      // Only these two properties accept null, matching the nullable serializers passed for them
      // in both the public constructor and Read.
      _ErrorMessage.ValueCanBeNull = true;
      _Snapshot.ValueCanBeNull = true;
      // The string keys name each child when the object is bound; Print labels its output with the
      // same names.
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("frameIndex", _FrameIndex));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("thread", _Thread));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("progress", _Progress));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("status", _Status));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("errorMessage", _ErrorMessage));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("snapshot", _Snapshot));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("startSignal", _StartSignal));
    }
    /// <summary>
    /// Builds fresh children with a serializer pair per value type. The static delegates it uses,
    /// such as ReadTaskStatus, are initialized before any instance constructor runs, so they are
    /// set here.
    /// </summary>
    public SnapshotRequestTask() : this(
      new JetBrains.Rd.Impl.RdProperty<int>(JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt), 
      new JetBrains.Rd.Impl.RdProperty<ProfilerThread>(ProfilerThread.Read, ProfilerThread.Write), 
      new JetBrains.Rd.Impl.RdProperty<float>(JetBrains.Rd.Impl.Serializers.ReadFloat, JetBrains.Rd.Impl.Serializers.WriteFloat), 
      new JetBrains.Rd.Impl.RdProperty<TaskStatus>(ReadTaskStatus, WriteTaskStatus), 
      new JetBrains.Rd.Impl.RdProperty<string>(ReadStringNullable, WriteStringNullable), 
      new JetBrains.Rd.Impl.RdProperty<UnityProfilerSnapshot>(ReadUnityProfilerSnapshotNullable, WriteUnityProfilerSnapshotNullable), 
      new JetBrains.Rd.Impl.RdSignal<JetBrains.Core.Unit>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid)
    ) {}
    #region Serialization & Deserialization
    /// <summary>
    /// Reads the id first, then one child per property in exactly the order Write emits them; if
    /// the orders differed, bytes would reach the wrong serializer.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<SnapshotRequestTask> Read = (ctx, reader) => 
    {
      var id = JetBrains.Rd.RdId.Read(reader);
      var frameIndex = JetBrains.Rd.Impl.RdProperty<int>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt);
      var thread = JetBrains.Rd.Impl.RdProperty<ProfilerThread>.Read(ctx, reader, ProfilerThread.Read, ProfilerThread.Write);
      var progress = JetBrains.Rd.Impl.RdProperty<float>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadFloat, JetBrains.Rd.Impl.Serializers.WriteFloat);
      var status = JetBrains.Rd.Impl.RdProperty<TaskStatus>.Read(ctx, reader, ReadTaskStatus, WriteTaskStatus);
      var errorMessage = JetBrains.Rd.Impl.RdProperty<string>.Read(ctx, reader, ReadStringNullable, WriteStringNullable);
      var snapshot = JetBrains.Rd.Impl.RdProperty<UnityProfilerSnapshot>.Read(ctx, reader, ReadUnityProfilerSnapshotNullable, WriteUnityProfilerSnapshotNullable);
      var startSignal = JetBrains.Rd.Impl.RdSignal<JetBrains.Core.Unit>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
      var _result = new SnapshotRequestTask(frameIndex, thread, progress, status, errorMessage, snapshot, startSignal);
      // WithId attaches the id read at the start, so the rebuilt object carries the sender's id
      // rather than a new one.
      return _result.WithId(id);
    };
    
    /// <summary>
    /// Status values go through the generic enum reader, paired with WriteTaskStatus below.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<TaskStatus> ReadTaskStatus = JetBrains.Rd.Impl.Serializers.ReadEnum<TaskStatus>;
    
    /// <summary>
    /// Wraps the plain string reader with NullableClass so that a null ErrorMessage can be read
    /// back.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<string> ReadStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<string>(JetBrains.Rd.Impl.Serializers.ReadString);
    
    /// <summary>
    /// Same nullable wrapping around UnityProfilerSnapshot.Read, for the Snapshot property.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<UnityProfilerSnapshot> ReadUnityProfilerSnapshotNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<UnityProfilerSnapshot>(UnityProfilerSnapshot.Read);
    
    /// <summary>
    /// Mirror of Read: the id, then the seven children in the same order.
    /// </summary>
    public static JetBrains.Rd.CtxWriteDelegate<SnapshotRequestTask> Write = (ctx, writer, value) => 
    {
      value.RdId.Write(writer);
      JetBrains.Rd.Impl.RdProperty<int>.Write(ctx, writer, value._FrameIndex);
      JetBrains.Rd.Impl.RdProperty<ProfilerThread>.Write(ctx, writer, value._Thread);
      JetBrains.Rd.Impl.RdProperty<float>.Write(ctx, writer, value._Progress);
      JetBrains.Rd.Impl.RdProperty<TaskStatus>.Write(ctx, writer, value._Status);
      JetBrains.Rd.Impl.RdProperty<string>.Write(ctx, writer, value._ErrorMessage);
      JetBrains.Rd.Impl.RdProperty<UnityProfilerSnapshot>.Write(ctx, writer, value._Snapshot);
      JetBrains.Rd.Impl.RdSignal<JetBrains.Core.Unit>.Write(ctx, writer, value._StartSignal);
    };
    
    /// <summary>
    /// Enum writer paired with ReadTaskStatus; the two must stay symmetric.
    /// </summary>
    public static JetBrains.Rd.CtxWriteDelegate<TaskStatus> WriteTaskStatus = JetBrains.Rd.Impl.Serializers.WriteEnum<TaskStatus>;
    
    public static JetBrains.Rd.CtxWriteDelegate<string> WriteStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<string>(JetBrains.Rd.Impl.Serializers.WriteString);
    
    public static JetBrains.Rd.CtxWriteDelegate<UnityProfilerSnapshot> WriteUnityProfilerSnapshotNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<UnityProfilerSnapshot>(UnityProfilerSnapshot.Write);
    #endregion
    #region Print
    /// <summary>
    /// Lists every child under its wire name inside an indented block; disposing the cookie ends
    /// the indent before the closing parenthesis.
    /// </summary>
    public override void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("SnapshotRequestTask (");
      using (printer.IndentCookie())
      {
        printer.Print("frameIndex = "); _FrameIndex.PrintEx(printer); printer.Println();
        printer.Print("thread = "); _Thread.PrintEx(printer); printer.Println();
        printer.Print("progress = "); _Progress.PrintEx(printer); printer.Println();
        printer.Print("status = "); _Status.PrintEx(printer); printer.Println();
        printer.Print("errorMessage = "); _ErrorMessage.PrintEx(printer); printer.Println();
        printer.Print("snapshot = "); _Snapshot.PrintEx(printer); printer.Println();
        printer.Print("startSignal = "); _StartSignal.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    #endregion
    /// <summary>
    /// Reuses Print with a single-line printer, so the text shows the same fields on one line.
    /// </summary>
    public override string ToString()
    {
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
  /// <summary>
  /// Members take implicit values 0 to 3 in declaration order, so inserting one in the middle
  /// renumbers every member after it, and both ends of the protocol must agree on them.
  /// </summary>
  public enum TaskStatus
  {
    Running,
    Completed,
    Failed,
    Cancelled,
  }
}
#pragma warning restore 1591
