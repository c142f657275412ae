/*
 * Holds one profiling snapshot: a frame index, its start and frame times in milliseconds, a
 * thread, a list of marker-to-name pairs and a list of samples. Equality and hashing compare
 * values, including both lists element by element. Read and Write handle the six fields in the
 * same fixed order and pass the lists to list serializers built from the element types' own Read
 * and Write.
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
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Rd.Base;

namespace JetBrains.Rider.Model.Unity.BackendUnity
{
  /// <summary>
  /// Not bindable: it travels whole as the value of SnapshotRequestTask's nullable Snapshot
  /// property.
  /// </summary>
  public sealed class UnityProfilerSnapshot : JetBrains.Rd.Base.IPrintable, System.IEquatable<UnityProfilerSnapshot>
  {
    /// <summary>
    /// Setters are private and only the constructor assigns them, but the two lists stay mutable
    /// and are stored by reference, not copied.
    /// </summary>
    public int FrameIndex { get; private set; }
    public double StartTimeMs { get; private set; }
    public float FrameTimeMs { get; private set; }
    [NotNull] public ProfilerThread Thread { get; private set; }
    [NotNull] public System.Collections.Generic.List<MarkerToNamePair> MarkerIdToName { get; private set; }
    [NotNull] public System.Collections.Generic.List<SampleInfo> Samples { get; private set; }
    /// <summary>
    /// Only the reference-typed arguments are null-checked; the numeric values are accepted as
    /// given.
    /// </summary>
    public UnityProfilerSnapshot(int frameIndex, double startTimeMs, float frameTimeMs, [NotNull] ProfilerThread thread, [NotNull] System.Collections.Generic.List<MarkerToNamePair> markerIdToName, [NotNull] System.Collections.Generic.List<SampleInfo> samples)
    {
      if (thread == null) throw new System.ArgumentNullException("thread");
      if (markerIdToName == null) throw new System.ArgumentNullException("markerIdToName");
      if (samples == null) throw new System.ArgumentNullException("samples");
      FrameIndex = frameIndex;
      StartTimeMs = startTimeMs;
      FrameTimeMs = frameTimeMs;
      Thread = thread;
      MarkerIdToName = markerIdToName;
      Samples = samples;
    }
    /// <summary>
    /// Enables positional deconstruction such as var (frame, start, time, thread, names, samples) =
    /// snapshot; the lists come out as the same references the snapshot holds.
    /// </summary>
    public void Deconstruct(out int frameIndex, out double startTimeMs, out float frameTimeMs, [NotNull] out ProfilerThread thread, [NotNull] out System.Collections.Generic.List<MarkerToNamePair> markerIdToName, [NotNull] out System.Collections.Generic.List<SampleInfo> samples)
    {
      frameIndex = FrameIndex;
      startTimeMs = StartTimeMs;
      frameTimeMs = FrameTimeMs;
      thread = Thread;
      markerIdToName = MarkerIdToName;
      samples = Samples;
    }
    //hash code trait
    public override int GetHashCode() {
      // Folds each field in with multiplier 31. Starting from 0, a FrameIndex of 5 gives 5, and a
      // StartTimeMs hash h then gives 5*31+h = 155+h. Unchecked lets the total wrap on overflow
      // instead of throwing.
      int __r = 0;
      unchecked {
        __r = __r * 31 + FrameIndex.GetHashCode();
        __r = __r * 31 + StartTimeMs.GetHashCode();
        __r = __r * 31 + FrameTimeMs.GetHashCode();
        __r = __r * 31 + Thread.GetHashCode();
        // Hashes list contents rather than references, matching the SequenceEqual in Equals, so
        // changing a list after the snapshot goes into a hash-based collection changes its hash.
        __r = __r * 31 + MarkerIdToName.ContentHashCode();
        __r = __r * 31 + Samples.ContentHashCode();
      }
      return __r;
    }
    //equality trait
    public override bool Equals(object obj) {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      // Requires the exact runtime type; because the class is sealed, this only rejects objects of
      // other types.
      if (obj.GetType() != GetType()) return false;
      return Equals((UnityProfilerSnapshot) obj);
    }
    //equality trait
    public bool Equals(UnityProfilerSnapshot other) {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // List equality needs the same element order and relies on MarkerToNamePair and SampleInfo
      // equality; static Equals lets Thread's own Equals decide.
      return FrameIndex == other.FrameIndex && StartTimeMs == other.StartTimeMs && FrameTimeMs == other.FrameTimeMs && Equals(Thread, other.Thread) && MarkerIdToName.SequenceEqual(other.MarkerIdToName) && Samples.SequenceEqual(other.Samples);
    }
    #region Serializer
    /// <summary>
    /// Reads the fields in the order Write emits them: int, double, float, the thread, then both
    /// lists.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<UnityProfilerSnapshot> Read = (ctx, reader) => 
    {
      var frameIndex = reader.ReadInt();
      var startTimeMs = reader.ReadDouble();
      var frameTimeMs = reader.ReadFloat();
      var thread = ProfilerThread.Read(ctx, reader);
      var markerIdToName = ReadMarkerToNamePairList(ctx, reader);
      var samples = ReadSampleInfoList(ctx, reader);
      // Goes through the public constructor, so a null thread or list would still be rejected
      // here.
      return new UnityProfilerSnapshot(frameIndex, startTimeMs, frameTimeMs, thread, markerIdToName, samples);
    };
    /// <summary>
    /// Writes the numeric fields directly, then hands the thread and lists to their own
    /// serializers.
    /// </summary>
    public static JetBrains.Rd.CtxWriteDelegate<UnityProfilerSnapshot> Write = (ctx, writer, value) => 
    {
      writer.Write(value.FrameIndex);
      writer.Write(value.StartTimeMs);
      writer.Write(value.FrameTimeMs);
      ProfilerThread.Write(ctx, writer, value.Thread);
      WriteMarkerToNamePairList(ctx, writer, value.MarkerIdToName);
      WriteSampleInfoList(ctx, writer, value.Samples);
    };
    
    /// <summary>
    /// List serializers are built once from the element delegates; each call handles a whole list.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<System.Collections.Generic.List<MarkerToNamePair>> ReadMarkerToNamePairList = JetBrains.Rd.Impl.SerializersEx.List<MarkerToNamePair>(MarkerToNamePair.Read);
    
    public static JetBrains.Rd.CtxReadDelegate<System.Collections.Generic.List<SampleInfo>> ReadSampleInfoList = JetBrains.Rd.Impl.SerializersEx.List<SampleInfo>(SampleInfo.Read);
    
    public static JetBrains.Rd.CtxWriteDelegate<System.Collections.Generic.List<MarkerToNamePair>> WriteMarkerToNamePairList = JetBrains.Rd.Impl.SerializersEx.List<MarkerToNamePair>(MarkerToNamePair.Write);
    
    public static JetBrains.Rd.CtxWriteDelegate<System.Collections.Generic.List<SampleInfo>> WriteSampleInfoList = JetBrains.Rd.Impl.SerializersEx.List<SampleInfo>(SampleInfo.Write);
    #endregion
    #region Print
    /// <summary>
    /// Prints each field on its own line inside an indented block.
    /// </summary>
    public void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("UnityProfilerSnapshot (");
      using (printer.IndentCookie())
      {
        printer.Print("frameIndex = "); FrameIndex.PrintEx(printer); printer.Println();
        printer.Print("startTimeMs = "); StartTimeMs.PrintEx(printer); printer.Println();
        printer.Print("frameTimeMs = "); FrameTimeMs.PrintEx(printer); printer.Println();
        printer.Print("thread = "); Thread.PrintEx(printer); printer.Println();
        printer.Print("markerIdToName = "); MarkerIdToName.PrintEx(printer); printer.Println();
        printer.Print("samples = "); Samples.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    #endregion
    /// <summary>
    /// Reuses Print with a single-line printer, giving the same fields on one line.
    /// </summary>
    public override string ToString()
    {
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
}
#pragma warning restore 1591
