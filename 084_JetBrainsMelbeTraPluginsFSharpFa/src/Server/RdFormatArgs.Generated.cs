/*
 * Defines the shared shape of a formatting request sent over the Rd protocol: file name, source
 * text, format configuration, parsing options and newline text, all required to be non-null.
 * RdFormatArgs is abstract and only stores these values; equality, hashing and printing live in
 * each subclass. Its static Read and Write delegate to Polymorphic, with RdFormatArgs_Unknown.Read
 * supplied as the reader handed to ReadAbstract. RdFormatArgs_Unknown adds no fields. Its own Read
 * and Write move the five base fields in declaration order.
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
  public abstract class RdFormatArgs
  {
    public string FileName { get; private set; }
    public string Source { get; private set; }
    public RdFantomasFormatConfig FormatConfig { get; private set; }
    public RdFcsParsingOptions ParsingOptions { get; private set; }
    public string NewLineText { get; private set; }


    /// <summary>
    /// The constructor is protected, so only subclasses create instances. Any null argument throws
    /// ArgumentNullException before a field is assigned.
    /// </summary>
    protected RdFormatArgs(
      string fileName,
      string source,
      RdFantomasFormatConfig formatConfig,
      RdFcsParsingOptions parsingOptions,
      string newLineText)
    {
      if (fileName == null) throw new ArgumentNullException("fileName");
      if (source == null) throw new ArgumentNullException("source");
      if (formatConfig == null) throw new ArgumentNullException("formatConfig");
      if (parsingOptions == null) throw new ArgumentNullException("parsingOptions");
      if (newLineText == null) throw new ArgumentNullException("newLineText");
      FileName = fileName;
      Source = source;
      FormatConfig = formatConfig;
      ParsingOptions = parsingOptions;
      NewLineText = newLineText;
    }

    /// <summary>
    /// Read instance from buffer using read context.
    /// </summary>
    public static CtxReadDelegate<RdFormatArgs> Read = Polymorphic<RdFormatArgs>.ReadAbstract(RdFormatArgs_Unknown.Read);

    /// <summary>
    /// Write instance to a buffer using write context.
    /// </summary>
    public static CtxWriteDelegate<RdFormatArgs> Write = Polymorphic<RdFormatArgs>.Write;
    }

  /// <summary>
  /// Its static Read and Write use new to hide the base members. They decode and encode this
  /// concrete type directly, while RdFormatArgs.Read goes through Polymorphic.
  /// </summary>
  public sealed class RdFormatArgs_Unknown : RdFormatArgs
  {
    public RdFormatArgs_Unknown(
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
      // The exact type check means an RdFormatArgs_Unknown never equals an RdFormatDocumentArgs
      // holding the same five values.
      return Equals((RdFormatArgs_Unknown)obj);
    }

    public bool Equals(RdFormatArgs_Unknown other)
    {
      if (other == null) return false;
      if (object.ReferenceEquals(this, other)) return true;
      // FormatConfig and ParsingOptions compare through their own Equals. The constructor ensures
      // neither is null, so these calls always have a receiver.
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
        // Same fold as the other types: hash = hash*31 + fieldHash for each field in turn,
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
    /// This is not an override, because RdFormatArgs declares no Print. ToString below calls it.
    /// </summary>
    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdFormatArgs_Unknown (");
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
    public static new CtxReadDelegate<RdFormatArgs_Unknown> Read = (SerializationCtx ctx, JetBrains.Serialization.UnsafeReader reader) =>
    {
      // Reads in the order Write uses: two strings, the format config, the parsing options, then
      // the newline text.
      string fileName = reader.ReadString();
      string source = reader.ReadString();
      // Nested objects are decoded by their own type's Read with the same context, so their layout
      // is defined by that type.
      RdFantomasFormatConfig formatConfig = RdFantomasFormatConfig.Read(ctx, reader);
      RdFcsParsingOptions parsingOptions = RdFcsParsingOptions.Read(ctx, reader);
      string newLineText = reader.ReadString();
      RdFormatArgs_Unknown res = new RdFormatArgs_Unknown(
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
    public static new CtxWriteDelegate<RdFormatArgs_Unknown> Write = (SerializationCtx ctx, JetBrains.Serialization.UnsafeWriter writer, RdFormatArgs_Unknown value) =>
    {
      // Must stay in step with Read above. A mismatch shifts every later field.
      writer.Write(value.FileName);
      writer.Write(value.Source);
      RdFantomasFormatConfig.Write(ctx, writer, value.FormatConfig);
      RdFcsParsingOptions.Write(ctx, writer, value.ParsingOptions);
      writer.Write(value.NewLineText);
    };

  }
}
