/*
 * Describes a format request limited to a range. It adds an RdFcsRange to the five base fields.
 * The constructor takes the range first and rejects a null range before storing it. Equality and
 * hashing also put the range first. The Read and Write delegates handle the range last, after the
 * five base fields, so the shared fields keep the same leading layout as the other argument types.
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
  
  public sealed class RdFantomasFormatSelectionArgs : RdFantomasFormatArgs
  {
    /// <summary>
    /// The text range to format; it is set once by the constructor and never null afterwards.
    /// </summary>
    public RdFcsRange Range {get; private set;}
    
    public RdFantomasFormatSelectionArgs(RdFcsRange range, string fileName, string source, string[] formatConfig, RdFcsParsingOptions parsingOptions, string newLineText) : base(fileName, source, formatConfig, parsingOptions, newLineText)
    {
      // The base constructor has already validated the other five arguments by this point, because
      // it runs before this body.
      if (range == null) 
        throw new ArgumentNullException("range");
      Range = range;
    }
    
    
    //equality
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
      
      // Range compares through its own Equals, so two distinct range instances with equal contents
      // count as equal.
      return Equals(Range, other.Range) && FileName == other.FileName && Source == other.Source && FormatConfig.SequenceEqual(other.FormatConfig) && Equals(ParsingOptions, other.ParsingOptions) && NewLineText == other.NewLineText;
    }
    public override int GetHashCode()
    {
      unchecked
      {
        int __r = 0;
        // Range is hashed first. For example, with a range hash of 7 the running value is 7 before
        // FileName is added as 7*31 + FileName's hash.
        __r = __r*31 + Range.GetHashCode();
        __r = __r*31 + FileName.GetHashCode();
        __r = __r*31 + Source.GetHashCode();
        __r = __r*31 + FormatConfig.ContentHashCode();
        __r = __r*31 + ParsingOptions.GetHashCode();
        __r = __r*31 + NewLineText.GetHashCode();
        return __r;
      }
    }
    //pretty print 
    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdFantomasFormatSelectionArgs (");
      using (printer.IndentCookie())
      {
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
      // Range is read after newLineText because Write emits it last. It is still passed first to
      // the constructor, whose parameter order differs from the wire order.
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
      // Writing Range after the base fields keeps the first five fields in the same order as the
      // document and Unknown requests.
      RdFcsRange.Write(ctx, writer, value.Range);
    };
    
    public static CtxWriteDelegate<string[]> WriteStringArray = SerializersEx.Array(Serializers.WriteString);
  }
}
