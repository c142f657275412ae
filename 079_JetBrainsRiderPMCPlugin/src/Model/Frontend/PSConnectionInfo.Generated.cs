/*
 * Holds a single port number and gives it value equality, readable printing, and a fixed wire
 * format for the Rd protocol. The Read and Write delegates must stay symmetric, because the format
 * is just the one integer.
 */
#nullable enable
using System;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Util;
using JetBrains.Rider.Model;
using JetBrains.Rider.PMC.Plugin.Model.Frontend;
using JetBrains.Serialization;
using JetBrains.Threading;


namespace JetBrains.Rider.PMC.Plugin.Model.Frontend {
  public sealed class PSConnectionInfo : IPrintable, IEquatable<PSConnectionInfo> {
    public PSConnectionInfo(Int32 port)
    {
      Port = port;
    }

    public Int32 Port { get; private set; }

    public void Deconstruct(out Int32 port)
    {
      port = Port;
    }

    public override bool Equals(object? obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      // Requires the exact runtime type. The class is sealed, so only another PSConnectionInfo
      // with the same port can compare equal.
      if (obj.GetType() != GetType()) return false;
      return Equals((PSConnectionInfo) obj);
    }
    
    public bool Equals(PSConnectionInfo? other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      return Port == other.Port;
    }
    
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // Because hash starts at 0, the result equals Port.GetHashCode(). For an int that is the
        // value itself, so port 5000 hashes to 5000.
        hash = unchecked(hash * 31 + Port.GetHashCode());
        return hash;
      }
    }
    public void Print(PrettyPrinter printer)
    {
      printer.Println("PSConnectionInfo (");
      using (printer.IndentCookie())
      {
        printer.Print("port = "); Port.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    public override string ToString()
    {
      // Prints through a single-line printer, so nested indentation collapses into one line of
      // text.
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    /// <summary>
    /// Consumes exactly one int from the stream, the same value Write emits.
    /// </summary>
    public static CtxReadDelegate<PSConnectionInfo> Read = (ctx, reader) =>
    {
      var port = reader.ReadInt();
      return new PSConnectionInfo(port);
    };
    
    public static CtxWriteDelegate<PSConnectionInfo> Write = (ctx, writer, value) =>
    {
      writer.Write(value.Port);
    };
  }
}
