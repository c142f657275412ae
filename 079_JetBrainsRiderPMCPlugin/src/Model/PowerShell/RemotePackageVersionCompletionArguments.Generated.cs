/*
 * Extends the package-id completion arguments with the Id of the package whose versions are being
 * completed. The constructor passes the flag and the prefix up to the base and rejects a null Id.
 * Read and Write use the order flag, prefix, id, and the two must stay matched; they hide the base
 * delegates of the same names. Equality and hashing cover Id, the flag and the prefix, and require
 * the exact runtime type.
 */
#pragma warning disable 108
#pragma warning disable 162
#pragma warning disable 109
#pragma warning disable 1591
#nullable disable

using System;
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
  public sealed class RemotePackageVersionCompletionArguments : RemotePackageIdCompletionArguments
  {
    public RemotePackageVersionCompletionArguments ([NotNull] string id, bool includePrerelease, [NotNull] string prefix) : base(includePrerelease, prefix)
    {
      // Only Id is checked here; anything done with the prefix happens in the base constructor.
      if (id == null) throw new ArgumentNullException("id");
      Id = id;
    }
    
    public new static CtxReadDelegate<RemotePackageVersionCompletionArguments> Read = (ctx, reader) =>
    {
      // The field order here must match Write exactly: bool, then the prefix string, then the id
      // string.
      var includePrerelease = reader.ReadBool();
      var prefix = reader.ReadString();
      var id = reader.ReadString();
      var res =new RemotePackageVersionCompletionArguments(id, includePrerelease, prefix);
      return res;
    };
    
    public new static CtxWriteDelegate<RemotePackageVersionCompletionArguments> Write = (ctx, writer, value) =>
    {
      writer.Write(value.IncludePrerelease);
      writer.Write(value.Prefix);
      writer.Write(value.Id);
    };
    
    //external entities
    [NotNull] public string Id {get; private set;}

    //equals trait
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((RemotePackageVersionCompletionArguments) obj);
    }
    
    public bool Equals(RemotePackageVersionCompletionArguments other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      // Id is compared first; all strings compare by value.
      return Id == other.Id && IncludePrerelease == other.IncludePrerelease && Prefix == other.Prefix;
    }
    
    //hash code trait
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // Example: with Id hash a, the flag true and prefix hash p, the result is ((a*31)+1)*31+p,
        // that is 961a + 31 + p, wrapping on overflow.
        hash = (hash * 31) + Id.GetHashCode();
        hash = (hash * 31) + IncludePrerelease.GetHashCode();
        hash = (hash * 31) + Prefix.GetHashCode();
        return hash;
      }
    }
    
    //additionalMembers
    public override void Print(PrettyPrinter printer)
    {
      printer.Println("RemotePackageVersionCompletionArguments (");
      using (printer.IndentCookie())
      {
        printer.Print("id = "); Id.PrintEx(printer); printer.Println();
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
