/*
 * Describes a span in a named file by start and end line and column. RdFormatSelectionArgs carries
 * one over the Rd protocol. The constructor only rejects a null file name and places no limits on
 * the four numbers, so negative values, or a start after the end, are stored as given. Equality
 * and the hash use all five fields, and Print and ToString give a readable dump. Read and Write
 * send the fields as one string followed by four ints, in a fixed order that both sides must
 * share.
 */
using System;
using System.Linq;
using JetBrains.Collections;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Reflection;
using JetBrains.Rd.Util;
using JetBrains.Serialization;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Interop;
using JetBrains.Util.PersistentMap;

// MelbeTra disable RedundantNameQualifier
// MelbeTra disable InconsistentNaming
// MelbeTra disable CheckNamespace
// MelbeTra disable UnusedParameter.Local

namespace JetBrains.MelbeTra.Plugins.FSharp.Fantomas.Server
{
  public sealed class RdFcsRange : IPrintable, IEquatable<RdFcsRange>
  {
    public string FileName { get; private set; }
    public int StartLine { get; private set; }
    public int StartCol { get; private set; }
    public int EndLine { get; private set; }
    public int EndCol { get; private set; }

    public RdFcsRange(
      string fileName,
      int startLine,
      int startCol,
      int endLine,
      int endCol)
    {
      if (fileName == null) throw new ArgumentNullException("fileName");
      FileName = fileName;
      StartLine = startLine;
      StartCol = startCol;
      EndLine = endLine;
      EndCol = endCol;
    }

    public void Deconstruct(
      out string fileName,
      out int startLine,
      out int startCol,
      out int endLine,
      out int endCol)
    {
      fileName = this.FileName;
      startLine = this.StartLine;
      startCol = this.StartCol;
      endLine = this.EndLine;
      endCol = this.EndCol;
    }

    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (object.ReferenceEquals(this, obj)) return true;
      // This is an exact type match, so only another RdFcsRange is compared field by field.
      if (obj.GetType() != this.GetType()) return false;
      return Equals((RdFcsRange)obj);
    }

    public bool Equals(RdFcsRange other)
    {
      if (other == null) return false;
      if (object.ReferenceEquals(this, other)) return true;
      // The file names are compared by value with ==, so ranges built from separate but equal name
      // strings are equal.
      return 
        FileName == other.FileName &&
        StartLine == other.StartLine &&
        StartCol == other.StartCol &&
        EndLine == other.EndLine &&
        EndCol == other.EndCol;
    }

    public override int GetHashCode()
    {
      unchecked
      {
        // Worked case: if the file name hashes to h, a range from 1,2 to 3,4 gives
        // ((((h*31+1)*31+2)*31+3)*31+4), since an int hashes to itself. unchecked lets this wrap
        // instead of throwing.
        int hash = 0;
        hash = hash * 31 + (FileName == null ? 0 : FileName.GetHashCode());
        hash = hash * 31 + StartLine.GetHashCode();
        hash = hash * 31 + StartCol.GetHashCode();
        hash = hash * 31 + EndLine.GetHashCode();
        hash = hash * 31 + EndCol.GetHashCode();
        return hash;
      }
    }


    public void Print(PrettyPrinter printer)
    {
      // Prints each field on its own indented line, between the type name and a closing
      // parenthesis.
      printer.Println("RdFcsRange (");
      using (printer.IndentCookie())
      {
        printer.Print("fileName = ");
        FileName.PrintEx(printer);
        printer.Println();
        printer.Print("startLine = ");
        StartLine.PrintEx(printer);
        printer.Println();
        printer.Print("startCol = ");
        StartCol.PrintEx(printer);
        printer.Println();
        printer.Print("endLine = ");
        EndLine.PrintEx(printer);
        printer.Println();
        printer.Print("endCol = ");
        EndCol.PrintEx(printer);
        printer.Println();
      }
      printer.Print(")");
    }

    public override string ToString()
    {
      SingleLinePrettyPrinter printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }

    /// <summary>
    /// Read instance from buffer using read context.
    /// </summary>
    public static CtxReadDelegate<RdFcsRange> Read = (SerializationCtx ctx, JetBrains.Serialization.UnsafeReader reader) =>
    {
      // Must read in Write's order: file name, start line, start column, end line, end column.
      string fileName = reader.ReadString();
      int startLine = reader.ReadInt();
      int startCol = reader.ReadInt();
      int endLine = reader.ReadInt();
      int endCol = reader.ReadInt();
      RdFcsRange res = new RdFcsRange(
        fileName,
        startLine,
        startCol,
        endLine,
        endCol
      );
      return res;
    };

    /// <summary>
    /// Write instance to a buffer using write context.
    /// </summary>
    public static CtxWriteDelegate<RdFcsRange> Write = (SerializationCtx ctx, JetBrains.Serialization.UnsafeWriter writer, RdFcsRange value) =>
    {
      // If two of these ints are swapped on one side only, the stream still decodes, but the line
      // and column values come out exchanged.
      writer.Write(value.FileName);
      writer.Write(value.StartLine);
      writer.Write(value.StartCol);
      writer.Write(value.EndLine);
      writer.Write(value.EndCol);
    };

  }
}
