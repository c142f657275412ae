/*
 * Describes a whole-document format request. It carries exactly the five base fields. Equality and
 * hashing work on values, and Print lists each field. The Read and Write delegates serialize the
 * fields in the same order as RdFantomasFormatArgs_Unknown. The two types differ on the wire only
 * through the type information handled by the polymorphic base serializers.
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
  
  public sealed class RdFantomasFormatDocumentArgs : RdFantomasFormatArgs
  {
    public RdFantomasFormatDocumentArgs(string fileName, string source, string[] formatConfig, RdFcsParsingOptions parsingOptions, string newLineText) : base(fileName, source, formatConfig, parsingOptions, newLineText)
    {
    }
    
    
    //equality
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      // The exact type comparison keeps a document request unequal to an Unknown or selection
      // request that has identical fields.
      if (obj.GetType() != GetType()) return false;
      
      return Equals((RdFantomasFormatDocumentArgs) obj);
    }
    
    public bool Equals(RdFantomasFormatDocumentArgs other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      // Strings compare by value and ParsingOptions through its own Equals. FormatConfig compares
      // by element, not by array reference.
      return FileName == other.FileName && Source == other.Source && FormatConfig.SequenceEqual(other.FormatConfig) && Equals(ParsingOptions, other.ParsingOptions) && NewLineText == other.NewLineText;
    }
    public override int GetHashCode()
    {
      unchecked
      {
        // Same 31-multiplier fold as the other argument types, starting from zero. Wrapping
        // overflow is allowed by unchecked.
        int __r = 0;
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
      printer.Println("RdFantomasFormatDocumentArgs (");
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
    /// The field order here must mirror Write below. The constructor call re-runs the base null
    /// checks on the values read.
    /// </summary>
    public new static CtxReadDelegate<RdFantomasFormatDocumentArgs> Read = (ctx, reader) =>
    {
      string fileName = reader.ReadString();
      string source = reader.ReadString();
      string[] _formatConfig = ReadStringArray(ctx, reader);
      RdFcsParsingOptions parsingOptions = RdFcsParsingOptions.Read(ctx, reader);
      string newLineText = reader.ReadString();
      var res = new RdFantomasFormatDocumentArgs(fileName, source, _formatConfig, parsingOptions, newLineText);
      return res;
    };
    
    public static CtxReadDelegate<string[]> ReadStringArray = SerializersEx.Array(Serializers.ReadString);
    
    
    /// <summary>
    /// Emits fileName, source, formatConfig, parsingOptions and newLineText, in that order, for
    /// Read to consume.
    /// </summary>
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
}
