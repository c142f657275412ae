/*
 * Declares the server-side set of Fantomas format argument types. It holds an abstract base with
 * five non-null fields and three sealed subtypes: a fallback Unknown type, a whole-document
 * request and a selection request with an extra RdFcsRange. Each subtype has value equality, a
 * 31-multiplier hash, indented pretty printing and Read and Write delegates. These delegates
 * serialize fields in the same order as the client-side types. The base Read and Write delegates
 * go through the Rd polymorphic serializers. The Read delegates build objects through the
 * constructors, so null checks run on deserialized data too.
 */
namespace JetBrains.MelbeTra.Plugins.FSharp.Fantomas.Server
{
  using System;
  using System.Linq;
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
  
  /// <summary>
  /// Shared base for all format requests. It stores the file name, source text, format
  /// configuration strings, parsing options and newline text, each with a private setter.
  /// </summary>
  public abstract class RdFantomasFormatArgs
  {
    protected RdFantomasFormatArgs(string fileName, string source, string[] formatConfig, RdFcsParsingOptions parsingOptions, string newLineText)
    {
      // Fails fast on the first null argument, in parameter order. A request with several null
      // fields therefore reports only fileName if that one is null.
      if (fileName == null)
        throw new ArgumentNullException("fileName");
      if (source == null)
        throw new ArgumentNullException("source");
      if (formatConfig == null)
        throw new ArgumentNullException("formatConfig");
      if (parsingOptions == null)
        throw new ArgumentNullException("parsingOptions");
      if (newLineText == null)
        throw new ArgumentNullException("newLineText");
      FileName = fileName;
      Source = source;
      // The caller's array reference is stored as is. Changing its elements later changes what
      // Equals and GetHashCode report for this object.
      FormatConfig = formatConfig;
      ParsingOptions = parsingOptions;
      NewLineText = newLineText;
    }
    
    public string FileName { get; private set; }
    public string Source { get; private set; }
    public string[] FormatConfig { get; private set; }
    public RdFcsParsingOptions ParsingOptions { get; private set; }
    public string NewLineText { get; private set; }
    
    /// <summary>
    /// Reading the abstract type goes through Polymorphic.ReadAbstract, which receives
    /// RdFantomasFormatArgs_Unknown.Read as its reader for a subtype it cannot otherwise resolve.
    /// Writing goes through the polymorphic writer.
    /// </summary>
    public static CtxReadDelegate<RdFantomasFormatArgs> Read = Polymorphic<RdFantomasFormatArgs>.ReadAbstract(RdFantomasFormatArgs_Unknown.Read);
    public static CtxWriteDelegate<RdFantomasFormatArgs> Write = Polymorphic<RdFantomasFormatArgs>.Write;
  }
  
  /// <summary>
  /// Concrete fallback subtype that holds only the base fields. Its wire layout matches
  /// RdFantomasFormatDocumentArgs field for field.
  /// </summary>
  public sealed class RdFantomasFormatArgs_Unknown : RdFantomasFormatArgs
  {
    public RdFantomasFormatArgs_Unknown(string fileName, string source, string[] formatConfig, RdFcsParsingOptions parsingOptions, string newLineText):base(fileName, source, formatConfig, parsingOptions, newLineText)
    {
    }
    
    //equals trait
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      // GetType must match exactly before the typed overload runs, so the cast in the next step
      // cannot fail.
      if (obj.GetType() != GetType()) return false;
      return Equals((RdFantomasFormatArgs_Unknown) obj);
    }
    
    public bool Equals(RdFantomasFormatArgs_Unknown other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // All five fields must match. FormatConfig uses SequenceEqual, so an empty array equals any
      // other empty array.
      return FileName == other.FileName && Source == other.Source && FormatConfig.SequenceEqual(other.FormatConfig) && Equals(ParsingOptions, other.ParsingOptions) && NewLineText == other.NewLineText;
    }
    
    //hash code trait
    public override int GetHashCode()
    {
      // unchecked lets the multiply-and-add wrap past int range instead of throwing, even when the
      // project enables overflow checking.
      unchecked
      {
        // Starting from 0, each field adds as r = r*31 + hash. With field hashes 2,0,0,0,1 the
        // steps give 2, 62, 1922, 59582 and then 1847043.
        int __r = 0;
        __r = __r * 31 + FileName.GetHashCode();
        __r = __r * 31 + Source.GetHashCode();
        __r = __r * 31 + FormatConfig.ContentHashCode();
        __r = __r * 31 + ParsingOptions.GetHashCode();
        __r = __r * 31 + NewLineText.GetHashCode();
        return __r;
      }
    }
    //pretty print
    public void Print(PrettyPrinter printer)
    {
      // Prints the type name, then one indented "name = value" line per field, then a closing
      // parenthesis. IndentCookie's using block ends the indentation before the parenthesis.
      printer.Println("RdFantomasFormatArgs_Unknown (");
      using (printer.IndentCookie()) {
        printer.Print("fileName = "); FileName.PrintEx(printer); printer.Println();
        printer.Print("source = "); Source.PrintEx(printer); printer.Println();
        printer.Print("formatConfig = "); FormatConfig.PrintEx(printer); printer.Println();
        printer.Print("parsingOptions = "); ParsingOptions.PrintEx(printer); printer.Println();
        printer.Print("newLineText = "); NewLineText.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    //ToString
    public override string ToString()
    {
      // SingleLinePrettyPrinter receives the same Print output and returns it as a string.
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    
    /// <summary>
    /// Consumes fields in Write's order. A mismatch in order or count on either side would misread
    /// every later field.
    /// </summary>
    public new static CtxReadDelegate<RdFantomasFormatArgs_Unknown> Read = (ctx, reader) =>
    {
      string fileName = reader.ReadString();
      string source = reader.ReadString();
      string[] _formatConfig = ReadStringArray(ctx, reader);
      RdFcsParsingOptions parsingOptions = RdFcsParsingOptions.Read(ctx, reader);
      string newLineText = reader.ReadString();
      var res = new RdFantomasFormatArgs_Unknown(fileName, source, _formatConfig, parsingOptions, newLineText);
      return res;
    };
    
    /// <summary>
    /// The array reader and writer wrap the per-string serializers, so FormatConfig moves as a
    /// whole array of strings.
    /// </summary>
    public static CtxReadDelegate<string[]> ReadStringArray = SerializersEx.Array(Serializers.ReadString);
    
    
    public new static CtxWriteDelegate<RdFantomasFormatArgs_Unknown> Write = (ctx, writer, value) =>
    {
      writer.Write(value.FileName);
      writer.Write(value.Source);
      WriteStringArray(ctx, writer, value.FormatConfig);
      RdFcsParsingOptions.Write(ctx, writer, value.ParsingOptions);
      writer.Write(value.NewLineText);
    };
    
    public static CtxWriteDelegate<string[]> WriteStringArray = SerializersEx.Array(Serializers.WriteString);
  }
  
  /// <summary>
  /// Whole-document format request with only the base fields. It differs from the Unknown type only
  /// by its runtime type.
  /// </summary>
  public sealed class RdFantomasFormatDocumentArgs : RdFantomasFormatArgs
  {
    public RdFantomasFormatDocumentArgs(string fileName, string source, string[] formatConfig, RdFcsParsingOptions parsingOptions, string newLineText):base(fileName, source, formatConfig, parsingOptions, newLineText)
    {
    }
    
    //equals trait
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      // Rejecting other runtime types keeps Equals symmetric with RdFantomasFormatArgs_Unknown,
      // whose fields can be identical.
      if (obj.GetType() != GetType()) return false;
      return Equals((RdFantomasFormatDocumentArgs) obj);
    }
    
    public bool Equals(RdFantomasFormatDocumentArgs other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return FileName == other.FileName && Source == other.Source && FormatConfig.SequenceEqual(other.FormatConfig) && Equals(ParsingOptions, other.ParsingOptions) && NewLineText == other.NewLineText;
    }
    
    //hash code trait
    public override int GetHashCode()
    {
      unchecked
      {
        int __r = 0;
        __r = __r * 31 + FileName.GetHashCode();
        __r = __r * 31 + Source.GetHashCode();
        __r = __r * 31 + FormatConfig.ContentHashCode();
        __r = __r * 31 + ParsingOptions.GetHashCode();
        __r = __r * 31 + NewLineText.GetHashCode();
        return __r;
      }
    }
    //pretty print
    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdFantomasFormatDocumentArgs (");
      using (printer.IndentCookie()) {
        printer.Print("fileName = "); FileName.PrintEx(printer); printer.Println();
        printer.Print("source = "); Source.PrintEx(printer); printer.Println();
        printer.Print("formatConfig = "); FormatConfig.PrintEx(printer); printer.Println();
        printer.Print("parsingOptions = "); ParsingOptions.PrintEx(printer); printer.Println();
        printer.Print("newLineText = "); NewLineText.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    //ToString
    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    
    public new static CtxReadDelegate<RdFantomasFormatDocumentArgs> Read = (ctx, reader) =>
    {
      string fileName = reader.ReadString();
      string source = reader.ReadString();
      // formatConfig is read as an array between source and parsingOptions, matching
      // WriteStringArray's position in Write.
      string[] _formatConfig = ReadStringArray(ctx, reader);
      RdFcsParsingOptions parsingOptions = RdFcsParsingOptions.Read(ctx, reader);
      string newLineText = reader.ReadString();
      var res = new RdFantomasFormatDocumentArgs(fileName, source, _formatConfig, parsingOptions, newLineText);
      return res;
    };
    
    public static CtxReadDelegate<string[]> ReadStringArray = SerializersEx.Array(Serializers.ReadString);
    
    
    public new static CtxWriteDelegate<RdFantomasFormatDocumentArgs> Write = (ctx, writer, value) =>
    {
      writer.Write(value.FileName);
      writer.Write(value.Source);
      WriteStringArray(ctx, writer, value.FormatConfig);
      RdFcsParsingOptions.Write(ctx, writer, value.ParsingOptions);
      writer.Write(value.NewLineText);
    };
    
    public static CtxWriteDelegate<string[]> WriteStringArray = SerializersEx.Array(Serializers.WriteString);
  }
  
  /// <summary>
  /// Selection format request. It adds a non-null RdFcsRange that is taken first by the constructor
  /// but serialized last.
  /// </summary>
  public sealed class RdFantomasFormatSelectionArgs : RdFantomasFormatArgs
  {
    public RdFcsRange Range { get; private set; }
    /// <summary>
    /// The base constructor validates the five shared fields before the range check here runs.
    /// </summary>
    public RdFantomasFormatSelectionArgs(RdFcsRange range, string fileName, string source, string[] formatConfig, RdFcsParsingOptions parsingOptions, string newLineText):base(fileName, source, formatConfig, parsingOptions, newLineText)
    {
      if (range == null) 
        throw new ArgumentNullException("range");
      
      Range = range;
    }
    
    //equals trait
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((RdFantomasFormatSelectionArgs) obj);
    }
    
    public bool Equals(RdFantomasFormatSelectionArgs other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return Equals(Range, other.Range) && FileName == other.FileName && Source == other.Source && FormatConfig.SequenceEqual(other.FormatConfig) && Equals(ParsingOptions, other.ParsingOptions) && NewLineText == other.NewLineText;
    }
    
    //hash code trait
    public override int GetHashCode()
    {
      unchecked
      {
        int __r = 0;
        // Range contributes first, so two requests that differ only in range usually hash
        // differently.
        __r = __r * 31 + Range.GetHashCode();
        __r = __r * 31 + FileName.GetHashCode();
        __r = __r * 31 + Source.GetHashCode();
        __r = __r * 31 + FormatConfig.ContentHashCode();
        __r = __r * 31 + ParsingOptions.GetHashCode();
        __r = __r * 31 + NewLineText.GetHashCode();
        return __r;
      }
    }
    //pretty print
    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdFantomasFormatSelectionArgs (");
      using (printer.IndentCookie()) {
        printer.Print("range = "); Range.PrintEx(printer); printer.Println();
        printer.Print("fileName = "); FileName.PrintEx(printer); printer.Println();
        printer.Print("source = "); Source.PrintEx(printer); printer.Println();
        printer.Print("formatConfig = "); FormatConfig.PrintEx(printer); printer.Println();
        printer.Print("parsingOptions = "); ParsingOptions.PrintEx(printer); printer.Println();
        printer.Print("newLineText = "); NewLineText.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    //ToString
    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    
    public new static CtxReadDelegate<RdFantomasFormatSelectionArgs> Read = (ctx, reader) =>
    {
      string fileName = reader.ReadString();
      string source = reader.ReadString();
      string[] _formatConfig = ReadStringArray(ctx, reader);
      RdFcsParsingOptions parsingOptions = RdFcsParsingOptions.Read(ctx, reader);
      string newLineText = reader.ReadString();
      // Range comes after newLineText because Write emits it last. Reading it earlier would decode
      // base-field bytes as a range.
      RdFcsRange range = RdFcsRange.Read(ctx, reader);
      var res = new RdFantomasFormatSelectionArgs(range, fileName, source, _formatConfig, parsingOptions, newLineText);
      return res;
    };
    
    public static CtxReadDelegate<string[]> ReadStringArray = SerializersEx.Array(Serializers.ReadString);
    
    
    public new static CtxWriteDelegate<RdFantomasFormatSelectionArgs> Write = (ctx, writer, value) =>
    {
      writer.Write(value.FileName);
      writer.Write(value.Source);
      WriteStringArray(ctx, writer, value.FormatConfig);
      RdFcsParsingOptions.Write(ctx, writer, value.ParsingOptions);
      writer.Write(value.NewLineText);
      // Placing Range last keeps the leading five fields in the same layout as the other request
      // types.
      RdFcsRange.Write(ctx, writer, value.Range);
    };
    
    public static CtxWriteDelegate<string[]> WriteStringArray = SerializersEx.Array(Serializers.WriteString);
  }
}
