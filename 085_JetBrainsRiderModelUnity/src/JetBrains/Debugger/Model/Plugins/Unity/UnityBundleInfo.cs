/*
 * An immutable value pairing a bundle id with an absolute path, which is compared on both strings
 * and carried over the Rd protocol by the static Read and Write delegates. The constructor rejects
 * null for either string. Equals and GetHashCode use the fields in the same order. Write emits id
 * then absolutePath, and Read consumes them in that same order, so a value read back from what
 * Write produced compares equal to the original.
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
namespace JetBrains.Debugger.Model.Plugins.Unity
{
  public sealed class UnityBundleInfo : IPrintable, IEquatable<UnityBundleInfo>
  {
    [NotNull] public string Id { get; private set; }
    [NotNull] public string AbsolutePath { get; private set; }
    
    /// <summary>
    /// A null for either argument throws ArgumentNullException, so every instance holds two
    /// non-null strings, including one built by Read.
    /// </summary>
    public UnityBundleInfo([NotNull] string id, [NotNull] string absolutePath)
    {
      Id = id ?? throw new ArgumentNullException("id");
      AbsolutePath = absolutePath ?? throw new ArgumentNullException("absolutePath");
    }
    
    public void Deconstruct([NotNull] out string id, [NotNull] out string absolutePath)
    {
      id = Id;
      absolutePath = AbsolutePath;
    }
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      // The runtime types must match exactly, so an object of another type never compares equal,
      // even if it has the same strings.
      if (obj.GetType() != GetType()) return false;
      return Equals((UnityBundleInfo) obj);
    }
    public bool Equals(UnityBundleInfo other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // The comparison is ordinal and case-sensitive, so ids such as "Bundle" and "bundle" are
      // different values.
      return 
        Id == other.Id && 
        AbsolutePath == other.AbsolutePath;
    }
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // Starting from 0, the Id hash is multiplied by 31 and the path hash is added, wrapping on
        // overflow. For example, hashes 2 and 5 give 2*31+5 = 67.
        hash = (hash * 31) + Id.GetHashCode();
        hash = (hash * 31) + AbsolutePath.GetHashCode();
        return hash;
      }
    }
    public void Print(PrettyPrinter printer)
    {
      printer.Println("UnityBundleInfo (");
      using (printer.IndentCookie())
      {
        printer.Print("id = "); Id.PrintEx(printer); printer.Println();
        printer.Print("absolutePath = "); AbsolutePath.PrintEx(printer); printer.Println();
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
    /// If the stream yields a null string here, the constructor throws instead of building a
    /// partial value.
    /// </summary>
    public static CtxReadDelegate<UnityBundleInfo> Read = (ctx, reader) =>
    {
      var id = reader.ReadString();
      var absolutePath = reader.ReadString();
      return new UnityBundleInfo(id, absolutePath);
    };
    
    public static CtxWriteDelegate<UnityBundleInfo> Write = (ctx, writer, value) =>
    {
      writer.Write(value.Id);
      writer.Write(value.AbsolutePath);
    };
    #endregion
  }
}
