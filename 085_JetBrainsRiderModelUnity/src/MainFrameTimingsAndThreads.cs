/*
 * Holds one frame's timing samples together with the profiler threads, and either list may be
 * null. Equals compares the lists with object.Equals, which for List<T> compares references.
 * GetHashCode instead combines the content hashes of the lists. Serialization uses nullable-list
 * delegates built from the TimingInfo and ProfilerThread serializers, and it writes samples first
 * and threads second. Read must keep that order.
 */
using System;
using System.Collections.Generic;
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
  public sealed class MainFrameTimingsAndThreads : IPrintable, IEquatable<MainFrameTimingsAndThreads>
  {
    [CanBeNull] public List<TimingInfo> Samples { get; private set; }
    [CanBeNull] public List<ProfilerThread> Threads { get; private set; }
    
    /// <summary>
    /// There are no null checks here. The references are stored as given, so later changes to the
    /// caller's lists show through Samples and Threads.
    /// </summary>
    public MainFrameTimingsAndThreads([CanBeNull] List<TimingInfo> samples, [CanBeNull] List<ProfilerThread> threads)
    {
      Samples = samples;
      Threads = threads;
    }
    
    public void Deconstruct([CanBeNull] out List<TimingInfo> samples, [CanBeNull] out List<ProfilerThread> threads)
    {
      samples = Samples;
      threads = Threads;
    }
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((MainFrameTimingsAndThreads) obj);
    }
    public bool Equals(MainFrameTimingsAndThreads other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // object.Equals returns true when both lists are null, false when only one is null, and
      // otherwise List<T>.Equals, which is a reference check.
      return 
        Equals(Samples, other.Samples) && 
        Equals(Threads, other.Threads);
    }
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // A null list contributes 0, and a non-null list contributes its element-wise
        // ContentHashCode. For example, if both lists are null, the hash is (0*31+0)*31+0 = 0.
        hash = (hash * 31) + (Samples != null ? Samples.ContentHashCode() : 0);
        hash = (hash * 31) + (Threads != null ? Threads.ContentHashCode() : 0);
        return hash;
      }
    }
    public void Print(PrettyPrinter printer)
    {
      printer.Println("MainFrameTimingsAndThreads (");
      using (printer.IndentCookie())
      {
        printer.Print("samples = "); Samples.PrintEx(printer); printer.Println();
        printer.Print("threads = "); Threads.PrintEx(printer); printer.Println();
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
    /// <summary>
    /// This lambda is assigned before the list readers below are initialized, which works because
    /// it reads those static fields only when it is invoked, not when it is created.
    /// </summary>
    public static CtxReadDelegate<MainFrameTimingsAndThreads> Read = (ctx, reader) =>
    {
      var samples = ReadTimingInfoListNullable(ctx, reader);
      var threads = ReadProfilerThreadListNullable(ctx, reader);
      return new MainFrameTimingsAndThreads(samples, threads);
    };
    
    /// <summary>
    /// NullableClass wraps the list reader so that a null marker in the stream yields a null list.
    /// Otherwise each element is read with TimingInfo.Read. The next line does the same for
    /// ProfilerThread.
    /// </summary>
    public static CtxReadDelegate<List<TimingInfo>> ReadTimingInfoListNullable = SerializersEx.NullableClass(SerializersEx.List(TimingInfo.Read));
    public static CtxReadDelegate<List<ProfilerThread>> ReadProfilerThreadListNullable = SerializersEx.NullableClass(SerializersEx.List(ProfilerThread.Read));
    public static CtxWriteDelegate<MainFrameTimingsAndThreads> Write = (ctx, writer, value) =>
    {
      WriteTimingInfoListNullable(ctx, writer, value.Samples);
      WriteProfilerThreadListNullable(ctx, writer, value.Threads);
    };
    /// <summary>
    /// These writers mirror the two readers above. A null list is written as a null marker, and
    /// each element of a non-null list goes through its type's Write.
    /// </summary>
    public static CtxWriteDelegate<List<TimingInfo>> WriteTimingInfoListNullable = SerializersEx.NullableClass(SerializersEx.List(TimingInfo.Write));
    public static CtxWriteDelegate<List<ProfilerThread>> WriteProfilerThreadListNullable = SerializersEx.NullableClass(SerializersEx.List(ProfilerThread.Write));
    #endregion
  }
}
