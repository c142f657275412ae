/*
 * Immutable selection made of a frame index and a non-null ProfilerThread, compared, hashed and
 * printed by both parts. Its Read and Write delegates handle the int first. They then hand the
 * same context and stream to ProfilerThread's own Read and Write, so the thread's int and string
 * follow directly after the frame index. Changing either the outer order or the nested order
 * changes the wire layout for both directions.
 */
using JetBrains.Rd.Base;

namespace JetBrains.Rider.Model.Unity
{
  public sealed class SelectionState : JetBrains.Rd.Base.IPrintable, System.IEquatable<SelectionState>
  {
    public int SelectedFrameIndex {get; private set;}
    [JetBrains.Annotations.NotNull] public JetBrains.Rider.Model.Unity.ProfilerThread SelectedThread {get; private set;}

    public SelectionState(int selectedFrameIndex, [JetBrains.Annotations.NotNull] JetBrains.Rider.Model.Unity.ProfilerThread selectedThread)
    {
      // Rejecting null here keeps SelectedThread.GetHashCode and the nested Write call from
      // receiving a null thread.
      if (selectedThread == null) throw new System.ArgumentNullException("selectedThread");
      SelectedFrameIndex = selectedFrameIndex;
      SelectedThread = selectedThread;
    }

    public void Deconstruct(out int selectedFrameIndex, [JetBrains.Annotations.NotNull] out JetBrains.Rider.Model.Unity.ProfilerThread selectedThread)
    {
      selectedFrameIndex = SelectedFrameIndex;
      selectedThread = SelectedThread;
    }
    override public bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((SelectionState) obj);
    }

    public bool Equals(SelectionState other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // object.Equals defers to ProfilerThread.Equals, so two states holding separately built
      // threads with equal index and name compare equal.
      return SelectedFrameIndex == other.SelectedFrameIndex && object.Equals(SelectedThread, other.SelectedThread);
    }

    override public int GetHashCode()
    {
      unchecked
      {
        int __r = 0;
        __r = __r * 31 + SelectedFrameIndex.GetHashCode();
        // The thread's hash is itself built from its index and name, so for frame 5 the result is
        // 155 plus the thread hash.
        __r = __r * 31 + SelectedThread.GetHashCode();
        return __r;
      }
    }

    public void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("SelectionState (");
      using (printer.IndentCookie()) {
        printer.Print("selectedFrameIndex = "); SelectedFrameIndex.PrintEx(printer); printer.Println();
        printer.Print("selectedThread = "); SelectedThread.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }

    override public string ToString()
    {
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }

    public static JetBrains.Rd.CtxReadDelegate<SelectionState> Read = (ctx, reader) =>
    {
      var SelectedFrameIndex = reader.ReadInt();
      // The context is passed through unchanged, so the nested read works with the same context as
      // the outer one.
      var SelectedThread = JetBrains.Rider.Model.Unity.ProfilerThread.Read(ctx, reader);
      return new SelectionState(SelectedFrameIndex, SelectedThread);
    };

    public static JetBrains.Rd.CtxWriteDelegate<SelectionState> Write = (ctx, writer, value) =>
    {
      writer.Write(value.SelectedFrameIndex);
      JetBrains.Rider.Model.Unity.ProfilerThread.Write(ctx, writer, value.SelectedThread);
    };
  }
}
