/*
 * Defines two immutable value records for profiling samples, each of which can travel over an rd
 * protocol connection. SampleInfo carries the numeric figures of one sample, and SampleStackInfo
 * carries a name and a stack text that may be null. Each type pairs a static Read delegate with a
 * static Write delegate that must handle the same fields in the same order. Each type also keeps
 * Equals, GetHashCode and Print in step with its field list, and ToString reuses Print.
 */
#pragma warning disable 108, 114
#pragma warning disable 162
#pragma warning disable 169
namespace JetBrains.Rider.Model.Unity.BackendUnity
{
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
  using JetBrains.Rd.Util;
  using JetBrains.Serialization;
  
  /// <summary>
  /// Only the constructor assigns the four values, because the setters are private, so an instance
  /// never changes after it is built or read.
  /// </summary>
  public sealed class SampleInfo : IPrintable, IEquatable<SampleInfo>
  {
    public double Duration {get; private set;}
    public int MarkerId {get; private set;}
    public long MemoryAllocation {get; private set;}
    public int ChildrenCount {get; private set;}
    
    public SampleInfo
    (
      double duration,
      int markerId,
      long memoryAllocation,
      int childrenCount
    )
    {
      Duration = duration;
      MarkerId = markerId;
      MemoryAllocation = memoryAllocation;
      ChildrenCount = childrenCount;
    }
    public void Deconstruct(out double duration, out int markerId, out long memoryAllocation, out int childrenCount)
    {
      duration = Duration;
      markerId = MarkerId;
      memoryAllocation = MemoryAllocation;
      childrenCount = ChildrenCount;
    }
    
    
    /// <summary>
    /// Consumes a double, an int, a long and an int, in the exact order Write emits them. If a
    /// field is added, removed or reordered on one side only, every value after it is misread. The
    /// ctx argument is not used.
    /// </summary>
    public static CtxReadDelegate<SampleInfo> Read = (ctx, reader) =>
    {
      double _duration = reader.ReadDouble();
      int _markerId = reader.ReadInt();
      long _memoryAllocation = reader.ReadLong();
      int _childrenCount = reader.ReadInt();
      SampleInfo _result = new SampleInfo(_duration, _markerId, _memoryAllocation, _childrenCount);
      return _result;
    };
    
    /// <summary>
    /// Keep this order identical to Read: Duration, MarkerId, MemoryAllocation, ChildrenCount.
    /// </summary>
    public static CtxWriteDelegate<SampleInfo> Write = (ctx, writer, value) =>
    {
      writer.Write(value.Duration);
      writer.Write(value.MarkerId);
      writer.Write(value.MemoryAllocation);
      writer.Write(value.ChildrenCount);
    };
    
    
    //equals trait
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      // Requires the exact runtime type, so only another SampleInfo can compare equal.
      if (obj.GetType() != this.GetType()) return false;
      return Equals((SampleInfo) obj);
    }
    
    public bool Equals(SampleInfo other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // The double Duration is compared with ==, so two durations must match exactly, with no
      // tolerance.
      return Duration == other.Duration && MarkerId == other.MarkerId && MemoryAllocation == other.MemoryAllocation && ChildrenCount == other.ChildrenCount;
    }
    
    //hash code trait
    public override int GetHashCode()
    {
      // The multiply-by-31 steps may overflow, and unchecked makes them wrap instead of throwing.
      // The hash mixes the same four fields that Equals compares, so equal instances get equal
      // hashes.
      unchecked
      {
        int __r = 0;
        __r = __r * 31 + Duration.GetHashCode();
        __r = __r * 31 + MarkerId.GetHashCode();
        __r = __r * 31 + MemoryAllocation.GetHashCode();
        __r = __r * 31 + ChildrenCount.GetHashCode();
        return __r;
      }
    }
    //pretty print
    public void Print(PrettyPrinter printer)
    {
      printer.Println("SampleInfo (");
      // Disposing the cookie at the end of the using block restores the indent, so the closing
      // parenthesis prints at the outer level.
      using (printer.IndentCookie())
      {
        printer.Print("duration = "); ((object)Duration).PrintEx(printer); printer.Println();
        printer.Print("markerId = "); ((object)MarkerId).PrintEx(printer); printer.Println();
        printer.Print("memoryAllocation = "); ((object)MemoryAllocation).PrintEx(printer); printer.Println();
        printer.Print("childrenCount = "); ((object)ChildrenCount).PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    //toString
    public override string ToString()
    {
      // Gives the same field text as Print, rendered through a single-line printer.
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
}

namespace JetBrains.Rider.Model.Unity.BackendUnity
{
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
  using JetBrains.Rd.Util;
  using JetBrains.Serialization;
  
  /// <summary>
  /// Both strings may be null, and the serializers, Equals and GetHashCode each handle null.
  /// </summary>
  public sealed class SampleStackInfo : IPrintable, IEquatable<SampleStackInfo>
  {
    [CanBeNull] public string SampleName {get; private set;}
    [CanBeNull] public string SampleStack {get; private set;}
    
    public SampleStackInfo
    (
      [CanBeNull] string sampleName,
      [CanBeNull] string sampleStack
    )
    {
      SampleName = sampleName;
      SampleStack = sampleStack;
    }
    public void Deconstruct([CanBeNull] out string sampleName, [CanBeNull] out string sampleStack)
    {
      sampleName = SampleName;
      sampleStack = SampleStack;
    }
    
    
    /// <summary>
    /// ReadStringNullable is a static field declared further down. The lambda reads it only when it
    /// is invoked, which happens after the type's static fields have all been initialized.
    /// </summary>
    public static CtxReadDelegate<SampleStackInfo> Read = (ctx, reader) =>
    {
      string _sampleName = ReadStringNullable(ctx, reader);
      string _sampleStack = ReadStringNullable(ctx, reader);
      SampleStackInfo _result = new SampleStackInfo(_sampleName, _sampleStack);
      return _result;
    };
    
    /// <summary>
    /// Writes the name and then the stack, the same order in which Read expects them.
    /// </summary>
    public static CtxWriteDelegate<SampleStackInfo> Write = (ctx, writer, value) =>
    {
      WriteStringNullable(ctx, writer, value.SampleName);
      WriteStringNullable(ctx, writer, value.SampleStack);
    };
    
    
    /// <summary>
    /// Wraps the plain string serializer so that a null string can be read, as well as a non-null
    /// one.
    /// </summary>
    public static CtxReadDelegate<string> ReadStringNullable = SerializersEx.NullableClass(Serializers.ReadString);
    
    public static CtxWriteDelegate<string> WriteStringNullable = SerializersEx.NullableClass(Serializers.WriteString);
    
    //equals trait
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != this.GetType()) return false;
      return Equals((SampleStackInfo) obj);
    }
    
    public bool Equals(SampleStackInfo other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // The static object.Equals treats two nulls as equal and a single null as unequal, and
      // otherwise compares the string values.
      return Equals(SampleName, other.SampleName) && Equals(SampleStack, other.SampleStack);
    }
    
    //hash code trait
    public override int GetHashCode()
    {
      unchecked
      {
        int __r = 0;
        // A null field adds 0 to the hash, so an instance with both fields null hashes to 0*31+0 =
        // 0.
        __r = __r * 31 + (SampleName != null ? SampleName.GetHashCode() : 0);
        __r = __r * 31 + (SampleStack != null ? SampleStack.GetHashCode() : 0);
        return __r;
      }
    }
    //pretty print
    public void Print(PrettyPrinter printer)
    {
      printer.Println("SampleStackInfo (");
      using (printer.IndentCookie())
      {
        printer.Print("sampleName = "); ((object)SampleName).PrintEx(printer); printer.Println();
        printer.Print("sampleStack = "); ((object)SampleStack).PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    //toString
    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
}
