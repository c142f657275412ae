/*
 * Defines the base argument record for Fantomas format requests and a concrete fallback subtype
 * named RdFantomasFormatArgs_Unknown. The base constructor rejects null for any of its five
 * fields. The Rd serializers move the fields through a reader or writer in a fixed order. The
 * subtype adds value equality, hashing and pretty printing. It reads and writes the five fields in
 * the same order used by the sibling argument types.
 */
namespace JetBrains.MelbeTra.Plugins.FSharp.Fantomas.Client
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
  /// Holds the five values shared by every format request. Each setter is private, so the values
  /// are fixed once construction succeeds.
  /// </summary>
  public abstract class RdFantomasFormatArgs
  {
    protected RdFantomasFormatArgs(string fileName, string source, string[] formatConfig, RdFcsParsingOptions parsingOptions, string newLineText)
    {
      // Each argument is checked in turn, and the first null one throws ArgumentNullException
      // naming that parameter. The Read delegates build instances through this constructor, so the
      // same checks apply to deserialized values.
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
    /// Polymorphic.ReadAbstract receives RdFantomasFormatArgs_Unknown.Read as its reader for a
    /// subtype it cannot otherwise resolve. Write hands the value to the polymorphic writer.
    /// </summary>
    public static CtxReadDelegate<RdFantomasFormatArgs> Read = Polymorphic<RdFantomasFormatArgs>.ReadAbstract(RdFantomasFormatArgs_Unknown.Read);
    public static CtxWriteDelegate<RdFantomasFormatArgs> Write = Polymorphic<RdFantomasFormatArgs>.Write;
  }
  
  
  /// <summary>
  /// Concrete subtype with exactly the base fields and no extras.
  /// </summary>
  public sealed class RdFantomasFormatArgs_Unknown : RdFantomasFormatArgs
  {
    public RdFantomasFormatArgs_Unknown(string fileName, string source, string[] formatConfig, RdFcsParsingOptions parsingOptions, string newLineText) : base(fileName, source, formatConfig, parsingOptions, newLineText)
    {
    }
    
    
    //equality
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      // An exact runtime-type check means two different subtypes never compare equal, even when
      // all five fields match.
      if (obj.GetType() != GetType()) return false;
      
      return Equals((RdFantomasFormatArgs_Unknown) obj);
    }
    
    public bool Equals(RdFantomasFormatArgs_Unknown other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      // FormatConfig is compared element by element with SequenceEqual, so two distinct arrays
      // holding the same strings in the same order are equal.
      return FileName == other.FileName && Source == other.Source && FormatConfig.SequenceEqual(other.FormatConfig) && Equals(ParsingOptions, other.ParsingOptions) && NewLineText == other.NewLineText;
    }
    public override int GetHashCode()
    {
      unchecked
      {
        // The hash folds in each field as hash = hash*31 + field, inside unchecked so overflow
        // wraps. With field hashes 1,2,3,4,5 the steps give 1, 33, 1026, 31810 and then 986115.
        int __r = 0;
        __r = __r*31 + FileName.GetHashCode();
        __r = __r*31 + Source.GetHashCode();
        // ContentHashCode hashes the array's contents, which matches the SequenceEqual comparison
        // used in Equals.
        __r = __r*31 + FormatConfig.ContentHashCode();
        __r = __r*31 + ParsingOptions.GetHashCode();
        __r = __r*31 + NewLineText.GetHashCode();
        return __r;
      }
    }
    //pretty print 
    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdFantomasFormatArgs_Unknown (");
      using (printer.IndentCookie())
      {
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
    
    
    /// <summary>
    /// Reads fields in the exact order Write emits them: fileName, source, formatConfig,
    /// parsingOptions, newLineText. Reordering either side shifts every later field.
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
    /// SerializersEx.Array wraps the single-string reader into a reader for a whole string array.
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
}
