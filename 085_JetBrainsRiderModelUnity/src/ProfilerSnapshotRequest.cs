/*
 * A request for a profiler snapshot of one frame on one thread, kept as an immutable value with
 * field-wise equality. Write sends the frame index as an int and then the thread through
 * ProfilerThread.Write. Read consumes them in that same order and rebuilds the request through the
 * constructor.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Util;
using JetBrains.Serialization;
namespace JetBrains.Rider.Model.Unity 
{
  public sealed class ProfilerSnapshotRequest : IPrintable, IEquatable<ProfilerSnapshotRequest>
  {
    public int FrameIndex { get; private set; }
    [NotNull] public ProfilerThread Thread { get; private set; }
    
    /// <summary>
    /// frameIndex is not range-checked, so negative or out-of-range values are stored as given. A
    /// null thread throws ArgumentNullException.
    /// </summary>
    public ProfilerSnapshotRequest(int frameIndex, [NotNull] ProfilerThread thread)
    {
      FrameIndex = frameIndex;
      Thread = thread ?? throw new ArgumentNullException("thread");
    }
    
    public void Deconstruct(out int frameIndex, [NotNull] out ProfilerThread thread)
    {
      frameIndex = FrameIndex;
      thread = Thread;
    }
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((ProfilerSnapshotRequest) obj);
    }
    public bool Equals(ProfilerSnapshotRequest other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      return 
        FrameIndex == other.FrameIndex && 
        Equals(Thread, other.Thread);
    }
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // int.GetHashCode returns the value itself. For example, frame 3 with a thread hash h
        // gives (0*31+3)*31+h = 93+h.
        hash = (hash * 31) + FrameIndex.GetHashCode();
        hash = (hash * 31) + Thread.GetHashCode();
        return hash;
      }
    }
    public void Print(PrettyPrinter printer)
    {
      printer.Println("ProfilerSnapshotRequest (");
      using (printer.IndentCookie())
      {
        printer.Print("frameIndex = "); FrameIndex.PrintEx(printer); printer.Println();
        printer.Print("thread = "); Thread.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
      
    }
    
    #region Serializer
    public static CtxReadDelegate<ProfilerSnapshotRequest> Read = (ctx, reader) =>
    {
      // The int has to be read before the thread to match the order that Write uses.
      var frameIndex = reader.ReadInt();
      var thread = ProfilerThread.Read(ctx, reader);
      return new ProfilerSnapshotRequest(frameIndex, thread);
    };
    
    public static CtxWriteDelegate<ProfilerSnapshotRequest> Write = (ctx, writer, value) =>
    {
      writer.Write(value.FrameIndex);
      ProfilerThread.Write(ctx, writer, value.Thread);
    };
    #endregion
  }
}
