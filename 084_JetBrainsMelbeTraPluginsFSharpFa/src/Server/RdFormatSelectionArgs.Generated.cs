/*
 * Carries a request to format part of a file: the RdFormatArgs fields plus an RdFcsRange that
 * names the span. The range is the constructor's first argument, yet it is checked only after the
 * base constructor's null checks. It is written and read last, after the five base fields.
 * Equality and hashing take the range first and then the base values, and match only another
 * RdFormatSelectionArgs.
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
  public sealed class RdFormatSelectionArgs : RdFormatArgs
  {
    public RdFcsRange Range { get; private set; }

    public RdFormatSelectionArgs(
      RdFcsRange range,
      string fileName,
      string source,
      RdFantomasFormatConfig formatConfig,
      RdFcsParsingOptions parsingOptions,
      string newLineText) : base(fileName, source, formatConfig, parsingOptions, newLineText)
    {
      // This runs after the base constructor, so a null base argument throws before the range is
      // checked.
      if (range == null) throw new ArgumentNullException("range");
      Range = range;
    }

    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (object.ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != this.GetType()) return false;
      return Equals((RdFormatSelectionArgs)obj);
    }

    public bool Equals(RdFormatSelectionArgs other)
    {
      if (other == null) return false;
      if (object.ReferenceEquals(this, other)) return true;
      // The range is compared by value through RdFcsRange.Equals, so two separate range objects
      // with the same file and positions match.
      return 
        Range.Equals(other.Range) &&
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
        int hash = 0;
        // The range enters the hash first, so its term is multiplied by 31 five more times than
        // the newline text's term.
        hash = hash * 31 + (Range == null ? 0 : Range.GetHashCode());
        hash = hash * 31 + (FileName == null ? 0 : FileName.GetHashCode());
        hash = hash * 31 + (Source == null ? 0 : Source.GetHashCode());
        hash = hash * 31 + (FormatConfig == null ? 0 : FormatConfig.GetHashCode());
        hash = hash * 31 + (ParsingOptions == null ? 0 : ParsingOptions.GetHashCode());
        hash = hash * 31 + (NewLineText == null ? 0 : NewLineText.GetHashCode());
        return hash;
      }
    }


    public void Print(PrettyPrinter printer)
    {
      // Prints the range before the inherited fields, in the same order Equals checks them.
      printer.Println("RdFormatSelectionArgs (");
      using (printer.IndentCookie())
      {
        printer.Print("range = ");
        Range.PrintEx(printer);
        printer.Println();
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
    public static new CtxReadDelegate<RdFormatSelectionArgs> Read = (SerializationCtx ctx, JetBrains.Serialization.UnsafeReader reader) =>
    {
      // The range is not read first, even though the constructor takes it first. The stream holds
      // the base fields and then the range, matching Write.
      string fileName = reader.ReadString();
      string source = reader.ReadString();
      RdFantomasFormatConfig formatConfig = RdFantomasFormatConfig.Read(ctx, reader);
      RdFcsParsingOptions parsingOptions = RdFcsParsingOptions.Read(ctx, reader);
      string newLineText = reader.ReadString();
      // RdFcsRange.Read expects a string followed by four ints at this point in the stream.
      RdFcsRange range = RdFcsRange.Read(ctx, reader);
      RdFormatSelectionArgs res = new RdFormatSelectionArgs(
        range,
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
    public static new CtxWriteDelegate<RdFormatSelectionArgs> Write = (SerializationCtx ctx, JetBrains.Serialization.UnsafeWriter writer, RdFormatSelectionArgs value) =>
    {
      writer.Write(value.FileName);
      writer.Write(value.Source);
      RdFantomasFormatConfig.Write(ctx, writer, value.FormatConfig);
      RdFcsParsingOptions.Write(ctx, writer, value.ParsingOptions);
      writer.Write(value.NewLineText);
      // The range is written last. Moving it ahead of the base fields would need the same change
      // in Read.
      RdFcsRange.Write(ctx, writer, value.Range);
    };

  }
}
