/*
 * Holds an immutable triple of minimum, maximum and average values that can be sent over an rd
 * protocol connection. The static Read and Write delegates handle the three doubles in one fixed
 * order. Equals and GetHashCode use the same fields, so equal instances hash alike, and ToString
 * reuses Print.
 */
#pragma warning disable 108, 114
#pragma warning disable 162
#pragma warning disable 169
namespace JetBrains.Rider.Model.Unity.FrontendBackend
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
  
  public sealed class Stats : IPrintable, IEquatable<Stats>
  {
    public double Min {get; private set;}
    public double Max {get; private set;}
    public double Avg {get; private set;}
    
    public Stats
    (
      double min,
      double max,
      double avg
    )
    {
      Min = min;
      Max = max;
      Avg = avg;
    }
    public void Deconstruct(out double min, out double max, out double avg)
    {
      min = Min;
      max = Max;
      avg = Avg;
    }
    
    
    /// <summary>
    /// Reads min, max and avg in the order Write writes them. Reordering only one side would swap
    /// the values silently, because all three fields are doubles of the same size.
    /// </summary>
    public static CtxReadDelegate<Stats> Read = (ctx, reader) =>
    {
      double _min = reader.ReadDouble();
      double _max = reader.ReadDouble();
      double _avg = reader.ReadDouble();
      Stats _result = new Stats(_min, _max, _avg);
      return _result;
    };
    
    /// <summary>
    /// Must stay in the same order as Read: Min, Max, Avg.
    /// </summary>
    public static CtxWriteDelegate<Stats> Write = (ctx, writer, value) =>
    {
      writer.Write(value.Min);
      writer.Write(value.Max);
      writer.Write(value.Avg);
    };
    
    
    //equals trait
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != this.GetType()) return false;
      return Equals((Stats) obj);
    }
    
    public bool Equals(Stats other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // The doubles are compared exactly with ==, with no tolerance.
      return Min == other.Min && Max == other.Max && Avg == other.Avg;
    }
    
    //hash code trait
    public override int GetHashCode()
    {
      // Unchecked lets the multiply-by-31 combination wrap on overflow instead of throwing.
      unchecked
      {
        int __r = 0;
        __r = __r * 31 + Min.GetHashCode();
        __r = __r * 31 + Max.GetHashCode();
        __r = __r * 31 + Avg.GetHashCode();
        return __r;
      }
    }
    //pretty print
    public void Print(PrettyPrinter printer)
    {
      printer.Println("Stats (");
      // The indent lasts only inside the using block, so the closing parenthesis returns to the
      // outer level.
      using (printer.IndentCookie())
      {
        printer.Print("min = "); ((object)Min).PrintEx(printer); printer.Println();
        printer.Print("max = "); ((object)Max).PrintEx(printer); printer.Println();
        printer.Print("avg = "); ((object)Avg).PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    //toString
    public override string ToString()
    {
      // Renders Print's output through a single-line printer.
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
}
