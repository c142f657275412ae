/*
 * Defines the messages that ask for F# formatting: a source range, parse options, and an abstract
 * set of format arguments with a document variant and a selection variant. Each type's Write puts
 * its fields in a fixed order, and its Read takes them back in that order. The abstract base goes
 * through Polymorphic, so the concrete type travels with the value. Equality and hashing are by
 * value, and Print gives a nested text form.
 */
#pragma warning disable 1591
// The format requests of the formatter protocol, on the plug-in's side: the same wire layout as
// the formatter host's types of the same names (the Server namespace).
namespace JetBrains.MelbeTra.Plugins.FSharp.Fantomas.Client
{
  using System;
  using System.Linq;
  using JetBrains.Collections;
  using JetBrains.Rd;
  using JetBrains.Rd.Base;
  using JetBrains.Rd.Impl;
  using JetBrains.Rd.Util;

  /// <summary>
  /// A span in a file given by start and end line and column. Any int values are accepted, with no
  /// check that start precedes end.
  /// </summary>
  public sealed class RdFcsRange : IPrintable, IEquatable<RdFcsRange>
  {
    public string FileName { get; private set; }
    public int StartLine { get; private set; }
    public int StartCol { get; private set; }
    public int EndLine { get; private set; }
    public int EndCol { get; private set; }

    public RdFcsRange(string fileName, int startLine, int startCol, int endLine, int endCol)
    {
      if (fileName == null) throw new ArgumentNullException("fileName");
      FileName = fileName;
      StartLine = startLine;
      StartCol = startCol;
      EndLine = endLine;
      EndCol = endCol;
    }

    /// <summary>
    /// C# evaluates arguments left to right, so the string and the four ints are read in the order
    /// Write writes them.
    /// </summary>
    public static CtxReadDelegate<RdFcsRange> Read = (ctx, reader) =>
      new RdFcsRange(reader.ReadString(), reader.ReadInt(), reader.ReadInt(), reader.ReadInt(), reader.ReadInt());

    public static CtxWriteDelegate<RdFcsRange> Write = (ctx, writer, value) =>
    {
      writer.Write(value.FileName);
      writer.Write(value.StartLine);
      writer.Write(value.StartCol);
      writer.Write(value.EndLine);
      writer.Write(value.EndCol);
    };

    /// <summary>
    /// A null or a different type becomes a null argument, which the typed Equals rejects.
    /// </summary>
    public override bool Equals(object obj) => Equals(obj as RdFcsRange);
    public bool Equals(RdFcsRange other) =>
      other != null && FileName == other.FileName && StartLine == other.StartLine && StartCol == other.StartCol && EndLine == other.EndLine && EndCol == other.EndCol;
    public override int GetHashCode() => HashCode.Combine(FileName, StartLine, StartCol, EndLine, EndCol);

    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdFcsRange (");
      using (printer.IndentCookie())
      {
        printer.Print("fileName = "); FileName.PrintEx(printer); printer.Println();
        printer.Print("startLine = "); StartLine.PrintEx(printer); printer.Println();
        printer.Print("startCol = "); StartCol.PrintEx(printer); printer.Println();
        printer.Print("endLine = "); EndLine.PrintEx(printer); printer.Println();
        printer.Print("endCol = "); EndCol.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
  }

  /// <summary>
  /// Parse settings sent with a format request. LightSyntax is three-valued: true, false or null.
  /// </summary>
  public sealed class RdFcsParsingOptions : IPrintable, IEquatable<RdFcsParsingOptions>
  {
    public string LastSourceFile { get; private set; }
    public bool? LightSyntax { get; private set; }
    public string[] ConditionalCompilationDefines { get; private set; }
    public bool IsExe { get; private set; }

    public RdFcsParsingOptions(string lastSourceFile, bool? lightSyntax, string[] conditionalCompilationDefines, bool isExe)
    {
      if (lastSourceFile == null) throw new ArgumentNullException("lastSourceFile");
      // The defines array must be non-null but may be empty; it is stored as given, not copied.
      if (conditionalCompilationDefines == null) throw new ArgumentNullException("conditionalCompilationDefines");
      LastSourceFile = lastSourceFile;
      LightSyntax = lightSyntax;
      ConditionalCompilationDefines = conditionalCompilationDefines;
      IsExe = isExe;
    }

    /// <summary>
    /// Read uses ReadBoolNullable and ReadStringArray, which are declared below it. This works
    /// because the lambda reads those fields only when it runs, after all static initializers have
    /// finished.
    /// </summary>
    public static CtxReadDelegate<RdFcsParsingOptions> Read = (ctx, reader) =>
      new RdFcsParsingOptions(reader.ReadString(), ReadBoolNullable(ctx, reader), ReadStringArray(ctx, reader), reader.ReadBool());
    /// <summary>
    /// Reads a bool that may be null, so a null LightSyntax round-trips as null rather than false.
    /// </summary>
    public static CtxReadDelegate<bool?> ReadBoolNullable = SerializersEx.NullableStruct<bool>(Serializers.ReadBool);
    public static CtxReadDelegate<string[]> ReadStringArray = SerializersEx.Array<string>(Serializers.ReadString);

    /// <summary>
    /// Field order is last source file, light syntax, defines, executable flag; Read must take them
    /// in this order.
    /// </summary>
    public static CtxWriteDelegate<RdFcsParsingOptions> Write = (ctx, writer, value) =>
    {
      writer.Write(value.LastSourceFile);
      WriteBoolNullable(ctx, writer, value.LightSyntax);
      WriteStringArray(ctx, writer, value.ConditionalCompilationDefines);
      writer.Write(value.IsExe);
    };
    public static CtxWriteDelegate<bool?> WriteBoolNullable = SerializersEx.NullableStruct<bool>(Serializers.WriteBool);
    public static CtxWriteDelegate<string[]> WriteStringArray = SerializersEx.Array<string>(Serializers.WriteString);

    public override bool Equals(object obj) => Equals(obj as RdFcsParsingOptions);
    /// <summary>
    /// Arrays compare element by element in order, so the same defines in a different order make
    /// the options unequal.
    /// </summary>
    public bool Equals(RdFcsParsingOptions other) =>
      other != null && LastSourceFile == other.LastSourceFile && LightSyntax == other.LightSyntax && ConditionalCompilationDefines.SequenceEqual(other.ConditionalCompilationDefines) && IsExe == other.IsExe;
    /// <summary>
    /// The array is hashed through ContentHashCode, so its hash follows the element-wise comparison
    /// above.
    /// </summary>
    public override int GetHashCode() => HashCode.Combine(LastSourceFile, LightSyntax, ConditionalCompilationDefines.ContentHashCode(), IsExe);

    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdFcsParsingOptions (");
      using (printer.IndentCookie())
      {
        printer.Print("lastSourceFile = "); LastSourceFile.PrintEx(printer); printer.Println();
        printer.Print("lightSyntax = "); LightSyntax.PrintEx(printer); printer.Println();
        printer.Print("conditionalCompilationDefines = "); ConditionalCompilationDefines.PrintEx(printer); printer.Println();
        printer.Print("isExe = "); IsExe.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
  }

  /// <summary>
  /// Holds the common fields of a format request; each concrete kind adds its own fields after
  /// these on the wire.
  /// </summary>
  public abstract class RdFormatArgs
  {
    public string FileName { get; private set; }
    public string Source { get; private set; }
    public RdFantomasFormatConfig FormatConfig { get; private set; }
    public RdFcsParsingOptions ParsingOptions { get; private set; }
    public string NewLineText { get; private set; }

    protected RdFormatArgs(string fileName, string source, RdFantomasFormatConfig formatConfig, RdFcsParsingOptions parsingOptions, string newLineText)
    {
      // All five fields must be non-null, so every request carries a file name, source, config,
      // parse options and newline text, though the strings may be empty.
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
    /// Reads a type tag and hands off to the reader registered for that type, using
    /// RdFormatArgs_Unknown.Read for tags not registered, so an unrecognized kind still yields its
    /// common fields.
    /// </summary>
    public static CtxReadDelegate<RdFormatArgs> Read = Polymorphic<RdFormatArgs>.ReadAbstract(RdFormatArgs_Unknown.Read);
    /// <summary>
    /// Polymorphic writing puts the type tag ahead of the concrete type's own fields.
    /// </summary>
    public static CtxWriteDelegate<RdFormatArgs> Write = Polymorphic<RdFormatArgs>.Write;

    protected void PrintFields(PrettyPrinter printer)
    {
      printer.Print("fileName = "); FileName.PrintEx(printer); printer.Println();
      printer.Print("source = "); Source.PrintEx(printer); printer.Println();
      printer.Print("formatConfig = "); FormatConfig.PrintEx(printer); printer.Println();
      printer.Print("parsingOptions = "); ParsingOptions.PrintEx(printer); printer.Println();
      printer.Print("newLineText = "); NewLineText.PrintEx(printer); printer.Println();
    }

    /// <summary>
    /// Nested config and options are compared with object.Equals, so their own value equality
    /// applies; subclasses call this only after checking the exact type.
    /// </summary>
    protected bool FieldsEqual(RdFormatArgs other) =>
      FileName == other.FileName && Source == other.Source && Equals(FormatConfig, other.FormatConfig) && Equals(ParsingOptions, other.ParsingOptions) && NewLineText == other.NewLineText;

    protected int FieldsHashCode() => HashCode.Combine(FileName, Source, FormatConfig, ParsingOptions, NewLineText);

    /// <summary>
    /// This is the shared wire order that every subclass writes first and every subclass reader
    /// must follow: file name, source, config, parse options, newline text.
    /// </summary>
    protected static void WriteFields(SerializationCtx ctx, JetBrains.Serialization.UnsafeWriter writer, RdFormatArgs value)
    {
      writer.Write(value.FileName);
      writer.Write(value.Source);
      RdFantomasFormatConfig.Write(ctx, writer, value.FormatConfig);
      RdFcsParsingOptions.Write(ctx, writer, value.ParsingOptions);
      writer.Write(value.NewLineText);
    }
  }

  /// <summary>
  /// Stands for a format request of a kind this side does not recognize, keeping only the common
  /// fields.
  /// </summary>
  public sealed class RdFormatArgs_Unknown : RdFormatArgs, IPrintable
  {
    public RdFormatArgs_Unknown(string fileName, string source, RdFantomasFormatConfig formatConfig, RdFcsParsingOptions parsingOptions, string newLineText)
      : base(fileName, source, formatConfig, parsingOptions, newLineText)
    {
    }

    /// <summary>
    /// Reads only the common fields, so any fields that a recognized kind adds after them are not
    /// consumed here.
    /// </summary>
    public new static CtxReadDelegate<RdFormatArgs_Unknown> Read = (ctx, reader) =>
      new RdFormatArgs_Unknown(reader.ReadString(), reader.ReadString(), RdFantomasFormatConfig.Read(ctx, reader), RdFcsParsingOptions.Read(ctx, reader), reader.ReadString());
    public new static CtxWriteDelegate<RdFormatArgs_Unknown> Write = (ctx, writer, value) => WriteFields(ctx, writer, value);

    /// <summary>
    /// Requires the exact same runtime type, so an unknown request never equals a document request
    /// with the same fields.
    /// </summary>
    public override bool Equals(object obj) => obj is RdFormatArgs_Unknown other && obj.GetType() == GetType() && FieldsEqual(other);
    public override int GetHashCode() => FieldsHashCode();

    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdFormatArgs_Unknown (");
      using (printer.IndentCookie()) PrintFields(printer);
      printer.Print(")");
    }
  }

  /// <summary>
  /// A request made of the common fields alone.
  /// </summary>
  public sealed class RdFormatDocumentArgs : RdFormatArgs, IPrintable
  {
    public RdFormatDocumentArgs(string fileName, string source, RdFantomasFormatConfig formatConfig, RdFcsParsingOptions parsingOptions, string newLineText)
      : base(fileName, source, formatConfig, parsingOptions, newLineText)
    {
    }

    /// <summary>
    /// Reads the common fields in the order WriteFields uses.
    /// </summary>
    public new static CtxReadDelegate<RdFormatDocumentArgs> Read = (ctx, reader) =>
      new RdFormatDocumentArgs(reader.ReadString(), reader.ReadString(), RdFantomasFormatConfig.Read(ctx, reader), RdFcsParsingOptions.Read(ctx, reader), reader.ReadString());
    public new static CtxWriteDelegate<RdFormatDocumentArgs> Write = (ctx, writer, value) => WriteFields(ctx, writer, value);

    public override bool Equals(object obj) => obj is RdFormatDocumentArgs other && obj.GetType() == GetType() && FieldsEqual(other);
    public override int GetHashCode() => FieldsHashCode();

    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdFormatDocumentArgs (");
      using (printer.IndentCookie()) PrintFields(printer);
      printer.Print(")");
    }
  }

  /// <summary>
  /// A request that adds a range after the common fields.
  /// </summary>
  public sealed class RdFormatSelectionArgs : RdFormatArgs, IPrintable
  {
    public RdFcsRange Range { get; private set; }

    public RdFormatSelectionArgs(RdFcsRange range, string fileName, string source, RdFantomasFormatConfig formatConfig, RdFcsParsingOptions parsingOptions, string newLineText)
      : base(fileName, source, formatConfig, parsingOptions, newLineText)
    {
      // The base constructor has already checked the common fields, so a null range throws only
      // after those checks pass.
      if (range == null) throw new ArgumentNullException("range");
      Range = range;
    }

    /// <summary>
    /// Range comes first in the constructor but last on the wire. The fields are therefore read
    /// into locals in wire order before the call; reading them straight into the argument list
    /// would read the range first.
    /// </summary>
    public new static CtxReadDelegate<RdFormatSelectionArgs> Read = (ctx, reader) =>
    {
      var fileName = reader.ReadString();
      var source = reader.ReadString();
      var formatConfig = RdFantomasFormatConfig.Read(ctx, reader);
      var parsingOptions = RdFcsParsingOptions.Read(ctx, reader);
      var newLineText = reader.ReadString();
      var range = RdFcsRange.Read(ctx, reader);
      return new RdFormatSelectionArgs(range, fileName, source, formatConfig, parsingOptions, newLineText);
    };

    public new static CtxWriteDelegate<RdFormatSelectionArgs> Write = (ctx, writer, value) =>
    {
      WriteFields(ctx, writer, value);
      RdFcsRange.Write(ctx, writer, value.Range);
    };

    public override bool Equals(object obj) => obj is RdFormatSelectionArgs other && obj.GetType() == GetType() && Equals(Range, other.Range) && FieldsEqual(other);
    /// <summary>
    /// Combines the range hash with the shared fields' hash, matching the two parts that Equals
    /// compares.
    /// </summary>
    public override int GetHashCode() => HashCode.Combine(Range, FieldsHashCode());

    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdFormatSelectionArgs (");
      using (printer.IndentCookie())
      {
        // Print shows the range first, though Write puts it last.
        printer.Print("range = "); Range.PrintEx(printer); printer.Println();
        PrintFields(printer);
      }
      printer.Print(")");
    }
  }
}
