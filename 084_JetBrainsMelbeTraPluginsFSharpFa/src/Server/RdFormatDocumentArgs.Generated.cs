/*
 * Carries a formatting request made only of the RdFormatArgs fields, with no range, unlike
 * RdFormatSelectionArgs. Instances compare and hash by all five base values, but only against
 * other RdFormatDocumentArgs, and Print and ToString give a labelled dump. Read and Write move the
 * fields in a fixed order: file name, source, format config, parsing options, newline text.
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
  public sealed class RdFormatDocumentArgs : RdFormatArgs
  {
    /// <summary>
    /// Passes everything to the base constructor, which does every null check.
    /// </summary>
    public RdFormatDocumentArgs(
      string fileName,
      string source,
      RdFantomasFormatConfig formatConfig,
      RdFcsParsingOptions parsingOptions,
      string newLineText) : base(fileName, source, formatConfig, parsingOptions, newLineText)
    {
    }

    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (object.ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != this.GetType()) return false;
      // The exact type check means equal field values in an RdFormatArgs_Unknown or
      // RdFormatSelectionArgs never make it equal to this.
      return Equals((RdFormatDocumentArgs)obj);
    }

    public bool Equals(RdFormatDocumentArgs other)
    {
      if (other == null) return false;
      if (object.ReferenceEquals(this, other)) return true;
      // Source is compared as a whole string, so the cost of equality grows with the length of the
      // text.
      return 
        FileName == other.FileName &&
        Source == other.Source &&
        FormatConfig.Equals(other.FormatConfig) &&
        ParsingOptions.Equals(other.ParsingOptions) &&
        NewLineText == other.NewLineText;
    }

    public override int GetHashCode()
    {
      unchecked
      {
        // Worked fold: with field hashes a, b, c, d, e the result is (((a*31+b)*31+c)*31+d)*31+e,
        // wrapping on overflow.
        int hash = 0;
        hash = hash * 31 + (FileName == null ? 0 : FileName.GetHashCode());
        hash = hash * 31 + (Source == null ? 0 : Source.GetHashCode());
        hash = hash * 31 + (FormatConfig == null ? 0 : FormatConfig.GetHashCode());
        hash = hash * 31 + (ParsingOptions == null ? 0 : ParsingOptions.GetHashCode());
        hash = hash * 31 + (NewLineText == null ? 0 : NewLineText.GetHashCode());
        return hash;
      }
    }


    /// <summary>
    /// Not an override. It is reached through a variable typed as RdFormatDocumentArgs or through
    /// ToString below.
    /// </summary>
    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdFormatDocumentArgs (");
      using (printer.IndentCookie())
      {
        printer.Print("fileName = ");
        FileName.PrintEx(printer);
        printer.Println();
        printer.Print("source = ");
        Source.PrintEx(printer);
        printer.Println();
        printer.Print("formatConfig = ");
        FormatConfig.PrintEx(printer);
        printer.Println();
        printer.Print("parsingOptions = ");
        ParsingOptions.PrintEx(printer);
        printer.Println();
        printer.Print("newLineText = ");
        NewLineText.PrintEx(printer);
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
    public static new CtxReadDelegate<RdFormatDocumentArgs> Read = (SerializationCtx ctx, JetBrains.Serialization.UnsafeReader reader) =>
    {
      // Decodes straight into RdFormatDocumentArgs. This static hides RdFormatArgs.Read, which
      // goes through Polymorphic instead.
      string fileName = reader.ReadString();
      string source = reader.ReadString();
      // The config and the parsing options are read by their own types' Read, so their part of the
      // stream is laid out there.
      RdFantomasFormatConfig formatConfig = RdFantomasFormatConfig.Read(ctx, reader);
      RdFcsParsingOptions parsingOptions = RdFcsParsingOptions.Read(ctx, reader);
      string newLineText = reader.ReadString();
      RdFormatDocumentArgs res = new RdFormatDocumentArgs(
        fileName,
        source,
        formatConfig,
        parsingOptions,
        newLineText
      );
      return res;
    };

    /// <summary>
    /// Write instance to a buffer using write context.
    /// </summary>
    public static new CtxWriteDelegate<RdFormatDocumentArgs> Write = (SerializationCtx ctx, JetBrains.Serialization.UnsafeWriter writer, RdFormatDocumentArgs value) =>
    {
      // Must stay in step with Read above; a mismatch shifts every later field.
      writer.Write(value.FileName);
      writer.Write(value.Source);
      RdFantomasFormatConfig.Write(ctx, writer, value.FormatConfig);
      RdFcsParsingOptions.Write(ctx, writer, value.ParsingOptions);
      writer.Write(value.NewLineText);
    };

  }
}
