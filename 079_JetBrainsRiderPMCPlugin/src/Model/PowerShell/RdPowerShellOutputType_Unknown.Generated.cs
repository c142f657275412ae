/*
 * Output subtype with no fields, named Unknown, and the reader that RdPowerShellOutputType.Read is
 * given as its fallback. With nothing to compare, all instances are equal and share a hash of 0.
 * Read builds a fresh instance without consuming any data. Write emits nothing. Its Read and Write
 * are declared without new, even though the base class has static members with the same names.
 */
using JetBrains.Collections;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Util;
using JetBrains.Serialization;
using JetBrains.Rd.Reflection;
using JetBrains.Threading;
using JetBrains.Rider.PMC.Plugin;
using JetBrains.Rider.PMC.Plugin.Model;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;

namespace JetBrains.Rider.PMC.Plugin.Model.PowerShell
{
  /// <summary>
  /// <p>Generated from: <i>rd\PowerShell\Model\RdPowerShellOutputType.kt</i></p>
  /// </summary>
  public sealed class RdPowerShellOutputType_Unknown : RdPowerShellOutputType
  {
    //fields
    //methods
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      // The class is sealed, so this check only rejects other output subtypes.
      if (obj.GetType() != GetType()) return false;
      return Equals((RdPowerShellOutputType_Unknown) obj);
    }
    
    public bool Equals(RdPowerShellOutputType_Unknown other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // With no fields to compare, any two non-null instances are equal.
      return true;
    }
    
    public override int GetHashCode()
    {
      unchecked
      {
        // The hash is always 0, which is consistent with every instance being equal to every
        // other.
        var hash = 0;
        return hash;
      }
    }
    
    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    public void Print(PrettyPrinter printer)
    {
      // There are no fields, so no indent is opened between the two parts.
      printer.Println("RdPowerShellOutputType_Unknown (");
      printer.Print(")");
    }
    //contexts
    //threading
    //serializer.Read
    public static CtxReadDelegate<RdPowerShellOutputType_Unknown> Read = (ctx, reader) =>
    {
      // Reads nothing from the reader, so the stream position is unchanged by this call.
      return new RdPowerShellOutputType_Unknown();
    };
    
    //serializer.Write
    public static CtxWriteDelegate<RdPowerShellOutputType_Unknown> Write = (ctx, writer, value) =>
    {
    };
    
    //virtual serializers
    //custom serializers
  }
}
