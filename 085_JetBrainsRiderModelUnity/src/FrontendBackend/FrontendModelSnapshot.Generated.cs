/*
 * Pairs a list of profiler samples with a selection state. Rd read and write delegates let it
 * travel as the value of a synchronized property, and content-based equality and hashing let two
 * copies compare equal. Read and Write both handle the samples first and the selection state
 * second.
 */
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Collections;

namespace JetBrains.Rider.Model.Unity.FrontendBackend
{
  public sealed class FrontendModelSnapshot : JetBrains.Rd.Base.IPrintable, System.IEquatable<FrontendModelSnapshot>
  {
    [JetBrains.Annotations.NotNull] public System.Collections.Generic.List<JetBrains.Rider.Model.Unity.FrontendBackend.ProfilerModelSample> Samples { get; }
    [JetBrains.Annotations.NotNull] public JetBrains.Rider.Model.Unity.SelectionState SelectionState { get; }
    public static CtxReadDelegate<System.Collections.Generic.List<ProfilerModelSample>> ReadProfilerModelSampleList = JetBrains.Rd.Impl.SerializersEx.List<ProfilerModelSample>(ProfilerModelSample.Read);
    /// <summary>
    /// Reads fields in the same order Write emits them, sample list first and then SelectionState;
    /// changing one order without the other corrupts decoding.
    /// </summary>
    public static CtxReadDelegate<FrontendModelSnapshot> Read = (ctx, reader) =>
    {
      System.Collections.Generic.List<ProfilerModelSample> samples = ReadProfilerModelSampleList(ctx, reader);
      SelectionState selectionState = SelectionState.Read(ctx, reader);
      return new FrontendModelSnapshot(samples, selectionState);
    };
    
    public static CtxWriteDelegate<System.Collections.Generic.List<ProfilerModelSample>> WriteProfilerModelSampleList = JetBrains.Rd.Impl.SerializersEx.List<ProfilerModelSample>(ProfilerModelSample.Write);
    public static CtxWriteDelegate<FrontendModelSnapshot> Write = (ctx, writer, value) =>
    {
      WriteProfilerModelSampleList(ctx, writer, value.Samples);
      SelectionState.Write(ctx, writer, value.SelectionState);
    };
    
    /// <summary>
    /// Rejects null for either argument. The list reference is stored as given, with no copy, so
    /// later changes to the caller's list show through Samples.
    /// </summary>
    public FrontendModelSnapshot([JetBrains.Annotations.NotNull] System.Collections.Generic.List<ProfilerModelSample> samples, [JetBrains.Annotations.NotNull] SelectionState selectionState)
    {
      if (samples == null) throw new System.ArgumentNullException(nameof(samples));
      if (selectionState == null) throw new System.ArgumentNullException(nameof(selectionState));
      
      Samples = samples;
      SelectionState = selectionState;
    }
    public void Deconstruct([JetBrains.Annotations.NotNull] out System.Collections.Generic.List<ProfilerModelSample> samples, [JetBrains.Annotations.NotNull] out SelectionState selectionState)
    {
      samples = Samples;
      selectionState = SelectionState;
    }
    
    override public bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((FrontendModelSnapshot) obj);
    }
    
    public bool Equals(FrontendModelSnapshot other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      // Samples are compared element by element in order, so the same samples in a different order
      // make two snapshots unequal; SelectionState uses its own Equals.
      return System.Linq.Enumerable.SequenceEqual(Samples, other.Samples) && Equals(SelectionState, other.SelectionState);
    }
    override public int GetHashCode()
    {
      // Overflow wraps because of unchecked. Example: a sample content hash of 5 and a selection
      // hash of 7 give (0*31+5)*31+7 = 162. Because the hash follows the list contents, changing
      // Samples after storing the snapshot in a hash-based collection changes its hash.
      unchecked
      {
        var hash = 0;
        hash = hash * 31 + ((Samples).ContentHashCode());
        hash = hash * 31 + SelectionState.GetHashCode();
        return hash;
      }
    }
    public void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("FrontendModelSnapshot (");
      using (printer.IndentCookie())
      {
        printer.Print("samples = "); Samples.PrintEx(printer); printer.Println();
        printer.Print("selectionState = "); SelectionState.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    /// <summary>
    /// Returns the Print output on one line through a SingleLinePrettyPrinter.
    /// </summary>
    override public string ToString()
    {
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
}
