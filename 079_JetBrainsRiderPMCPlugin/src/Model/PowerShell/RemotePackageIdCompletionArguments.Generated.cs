/*
 * Carries the arguments for completing a remote package id: a text prefix, which lives in the
 * CompletionArguments base, and a flag for including prerelease packages. Read and Write give the
 * wire form as the prefix string followed by the flag, and the two must stay in that order.
 * Equality and hashing use both fields and treat objects of different runtime types as unequal.
 * RemotePackageIdCompletionArguments_Unknown has the same shape with its own serializers, equality
 * and printing. Its Read and Write hide the base delegates, so which pair runs depends on the type
 * named at the call site.
 */
#pragma warning disable 108
#pragma warning disable 162
#pragma warning disable 109
#pragma warning disable 1591
#nullable disable

using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Reflection;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Util;
using JetBrains.Serialization;
using JetBrains.Threading;
using JetBrains.Core;

namespace JetBrains.Rider.PMC.Plugin.Model.PowerShell
{
  public class RemotePackageIdCompletionArguments : CompletionArguments
  {
    /// <summary>
    /// The prefix goes to the base constructor; only the flag is stored in this class.
    /// </summary>
    public RemotePackageIdCompletionArguments (bool includePrerelease, [NotNull] string prefix) : base(prefix)
    {
      IncludePrerelease = includePrerelease;
    }
    
    public static CtxReadDelegate<RemotePackageIdCompletionArguments> Read = (ctx, reader) =>
    {
      // Mirrors Write: the prefix first, then the flag; reading in any other order would misparse
      // the stream.
      var prefix = reader.ReadString();
      var includePrerelease = reader.ReadBool();
      var res =new RemotePackageIdCompletionArguments(includePrerelease, prefix);
      return res;
    };
    
    public static CtxWriteDelegate<RemotePackageIdCompletionArguments> Write = (ctx, writer, value) =>
    {
      writer.Write(value.Prefix);
      writer.Write(value.IncludePrerelease);
    };
    
    //external entities
    public bool IncludePrerelease {get; private set;}
    
    //equals trait
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      // The exact runtime-type comparison means a base instance and a subclass instance with equal
      // fields are still unequal, which keeps Equals symmetric across the hierarchy.
      if (obj.GetType() != GetType()) return false;
      return Equals((RemotePackageIdCompletionArguments) obj);
    }
    
    public bool Equals(RemotePackageIdCompletionArguments other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      // Strings compare by value with ==, not by reference.
      return IncludePrerelease == other.IncludePrerelease && Prefix == other.Prefix;
    }
    
    //hash code trait
    public override int GetHashCode()
    {
      unchecked
      {
        // Multiply-and-add over the same fields Equals uses. With includePrerelease true (bool
        // hash 1), the result is 31 + Prefix.GetHashCode(), and it wraps silently on overflow
        // because of unchecked.
        var hash = 0;
        hash = (hash * 31) + IncludePrerelease.GetHashCode();
        hash = (hash * 31) + Prefix.GetHashCode();
        return hash;
      }
    }
    
    //additionalMembers
    public override void Print(PrettyPrinter printer)
    {
      printer.Println("RemotePackageIdCompletionArguments (");
      using (printer.IndentCookie())
      {
        printer.Print("includePrerelease = "); IncludePrerelease.PrintEx(printer); printer.Println();
        printer.Print("prefix = "); Prefix.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    
    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
  
  /// <summary>
  /// Subclass with the same two fields and no extra state; because Equals checks the runtime type,
  /// it never equals a plain RemotePackageIdCompletionArguments.
  /// </summary>
  public sealed class RemotePackageIdCompletionArguments_Unknown : RemotePackageIdCompletionArguments
  {
    public RemotePackageIdCompletionArguments_Unknown (bool includePrerelease, [NotNull] string prefix) : base(includePrerelease, prefix)
    {
    }
    
    public new static CtxReadDelegate<RemotePackageIdCompletionArguments_Unknown> Read = (ctx, reader) =>
    {
      // This type's own format puts the flag before the prefix, matching its Write below.
      var includePrerelease = reader.ReadBool();
      var prefix = reader.ReadString();
      var res =new RemotePackageIdCompletionArguments_Unknown(includePrerelease, prefix);
      return res;
    };
    
    public new static CtxWriteDelegate<RemotePackageIdCompletionArguments_Unknown> Write = (ctx, writer, value) =>
    {
      writer.Write(value.IncludePrerelease);
      writer.Write(value.Prefix);
    };
    
    //equals trait
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((RemotePackageIdCompletionArguments_Unknown) obj);
    }
    
    public bool Equals(RemotePackageIdCompletionArguments_Unknown other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      return IncludePrerelease == other.IncludePrerelease && Prefix == other.Prefix;
    }
    
    //hash code trait
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // Uses the same formula and field order as the base, so instances of the two types with
        // equal fields get equal hashes while Equals still keeps them apart.
        hash = (hash * 31) + IncludePrerelease.GetHashCode();
        hash = (hash * 31) + Prefix.GetHashCode();
        return hash;
      }
    }
    
    //additionalMembers
    public override void Print(PrettyPrinter printer)
    {
      printer.Println("RemotePackageIdCompletionArguments_Unknown (");
      using (printer.IndentCookie())
      {
        printer.Print("includePrerelease = "); IncludePrerelease.PrintEx(printer); printer.Println();
        printer.Print("prefix = "); Prefix.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    
    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
}
