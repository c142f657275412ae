/*
 * Defines an immutable record of three non-null strings (a relative path, an assembly name and
 * content). It can be read from and written to an Rd stream, compared by value and pretty-printed.
 * Read and Write must keep the same field order because the stream carries only the values, with
 * no names. Equality and the hash code both use all three strings, so equal instances always hash
 * alike.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Util;
using JetBrains.Serialization;
using JetBrains.Util;

namespace JetBrains.Rider.Model.HotReloadAgentModel 
{
  public sealed class RdContentSnapshot : IPrintable, IEquatable<RdContentSnapshot>
  {
    /// <summary>
    /// Reads the strings in exactly the order Write emits them; if the reader yields null for any
    /// field, the constructor throws instead of building a partial snapshot.
    /// </summary>
    public static CtxReadDelegate<RdContentSnapshot> Read = (ctx, reader) =>
    {
      var relativePath = reader.ReadString();
      var assemblyName = reader.ReadString();
      var content = reader.ReadString();
      return new RdContentSnapshot(relativePath, assemblyName, content);
    };
    
    public static CtxWriteDelegate<RdContentSnapshot> Write = (ctx, writer, value) =>
    {
      writer.Write(value.RelativePath);
      writer.Write(value.AssemblyName);
      writer.Write(value.Content);
    };

    [NotNull] public string RelativePath { get; }
    [NotNull] public string AssemblyName { get; }
    [NotNull] public string Content { get; }
    
    /// <summary>
    /// Rejects null for every field, so the NotNull properties hold afterwards; empty strings are
    /// accepted.
    /// </summary>
    public RdContentSnapshot([NotNull] string relativePath, [NotNull] string assemblyName, [NotNull] string content)
    {
      if (relativePath == null) throw new System.ArgumentNullException("relativePath");
      if (assemblyName == null) throw new System.ArgumentNullException("assemblyName");
      if (content == null) throw new System.ArgumentNullException("content");
      RelativePath = relativePath;
      AssemblyName = assemblyName;
      Content = content;
    }

    public void Deconstruct([NotNull] out string relativePath, [NotNull] out string assemblyName, [NotNull] out string content)
    {
      relativePath = RelativePath;
      assemblyName = AssemblyName;
      content = Content;
    }
    
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      // Requires the exact same runtime type before comparing fields, so an object of any other
      // type is never equal.
      if (obj.GetType() != GetType()) return false;
      return Equals((RdContentSnapshot) obj);
    }

    public bool Equals(RdContentSnapshot other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return RelativePath == other.RelativePath && AssemblyName == other.AssemblyName && Content == other.Content;
    }

    /// <summary>
    /// Combines the three string hashes as ((0*31 + h1)*31 + h2)*31 + h3, which is h1*961 + h2*31 +
    /// h3. Overflow wraps silently inside the unchecked block instead of throwing.
    /// </summary>
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        hash = hash * 31 + RelativePath.GetHashCode();
        hash = hash * 31 + AssemblyName.GetHashCode();
        hash = hash * 31 + Content.GetHashCode();
        return hash;
      }
    }

    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdContentSnapshot (");
      using (printer.IndentCookie()) {
        printer.Print("relativePath = "); RelativePath.PrintEx(printer); printer.Println();
        printer.Print("assemblyName = "); AssemblyName.PrintEx(printer); printer.Println();
        printer.Print("content = "); Content.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    } 
    
    /// <summary>
    /// Reuses Print through a SingleLinePrettyPrinter, so ToString and Print share one field
    /// layout.
    /// </summary>
    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
}
