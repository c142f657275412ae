/*
 * Holds the parsing settings that travel over the Rd protocol inside each RdFormatArgs: the last
 * source file name, an optional light-syntax flag, the conditional compilation defines and an
 * executable flag. The constructor rejects a null file name or define array, so every instance has
 * both set, and the properties cannot be changed from outside. Equality and hashing cover all four
 * values, and the defines are compared by content. Print and ToString produce a readable dump.
 * Read and Write convert an instance to and from a byte stream, and both must use the same field
 * order: file name, light syntax, defines, executable flag.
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
  public sealed class RdFcsParsingOptions : IPrintable, IEquatable<RdFcsParsingOptions>
  {
    public string LastSourceFile { get; private set; }
    public bool? LightSyntax { get; private set; }
    /// <summary>
    /// The array is stored as passed, not copied, so changing its elements afterwards changes this
    /// instance's equality and hash.
    /// </summary>
    public string[] ConditionalCompilationDefines { get; private set; }
    public bool IsExe { get; private set; }

    public RdFcsParsingOptions(
      string lastSourceFile,
      bool? lightSyntax,
      string[] conditionalCompilationDefines,
      bool isExe)
    {
      // Only the two reference arguments are checked; lightSyntax may be null.
      if (lastSourceFile == null) throw new ArgumentNullException("lastSourceFile");
      if (conditionalCompilationDefines == null) throw new ArgumentNullException("conditionalCompilationDefines");
      LastSourceFile = lastSourceFile;
      LightSyntax = lightSyntax;
      ConditionalCompilationDefines = conditionalCompilationDefines;
      IsExe = isExe;
    }

    /// <summary>
    /// Allows var (file, light, defines, exe) = options; the defines come back as the same array
    /// reference the instance holds.
    /// </summary>
    public void Deconstruct(
      out string lastSourceFile,
      out bool? lightSyntax,
      out string[] conditionalCompilationDefines,
      out bool isExe)
    {
      lastSourceFile = this.LastSourceFile;
      lightSyntax = this.LightSyntax;
      conditionalCompilationDefines = this.ConditionalCompilationDefines;
      isExe = this.IsExe;
    }

    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (object.ReferenceEquals(this, obj)) return true;
      // This is an exact type match rather than an is-check, so only another RdFcsParsingOptions
      // reaches the typed comparison.
      if (obj.GetType() != this.GetType()) return false;
      return Equals((RdFcsParsingOptions)obj);
    }

    public bool Equals(RdFcsParsingOptions other)
    {
      if (other == null) return false;
      if (object.ReferenceEquals(this, other)) return true;
      // The defines must match element by element and in order: ["DEBUG","TRACE"] equals a
      // separate array holding the same strings, but not ["TRACE","DEBUG"]. A null LightSyntax
      // equals only another null.
      return 
        LastSourceFile == other.LastSourceFile &&
        LightSyntax.Equals(other.LightSyntax) && Enumerable.SequenceEqual(ConditionalCompilationDefines, other.ConditionalCompilationDefines) &&
        IsExe == other.IsExe;
    }

    public override int GetHashCode()
    {
      unchecked
      {
        // Each field is folded into the running value with multiplier 31, in declaration order.
        // unchecked lets the products wrap on overflow instead of throwing.
        int hash = 0;
        hash = hash * 31 + (LastSourceFile == null ? 0 : LastSourceFile.GetHashCode());
        // A null LightSyntax and false both add 0 here, because false hashes to 0. True adds 1.
        hash = hash * 31 + (LightSyntax.HasValue ? LightSyntax.GetHashCode() : 0);
        hash = hash * 31 + (ConditionalCompilationDefines == null ? 0 : ConditionalCompilationDefines.ContentHashCode());
        // In this last step the result is previous*31 + 1 when IsExe is true, and previous*31 when
        // it is false.
        hash = hash * 31 + IsExe.GetHashCode();
        return hash;
      }
    }


    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdFcsParsingOptions (");
      using (printer.IndentCookie())
      {
        printer.Print("lastSourceFile = ");
        LastSourceFile.PrintEx(printer);
        printer.Println();
        printer.Print("lightSyntax = ");
        LightSyntax.PrintEx(printer);
        printer.Println();
        printer.Print("conditionalCompilationDefines = ");
        ConditionalCompilationDefines.PrintEx(printer);
        printer.Println();
        printer.Print("isExe = ");
        IsExe.PrintEx(printer);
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
    public static CtxReadDelegate<RdFcsParsingOptions> Read = (SerializationCtx ctx, JetBrains.Serialization.UnsafeReader reader) =>
    {
      // Fields are read in the exact order Write puts them on the stream. Reordering one side
      // without the other misreads every field that follows.
      string lastSourceFile = reader.ReadString();
      // The helper delegates are declared below this lambda. They are only looked up when the
      // lambda runs, and by then all static fields are initialized.
      bool? lightSyntax = RdFcsParsingOptions.ReadBoolNullable(ctx, reader);
      string[] conditionalCompilationDefines = RdFcsParsingOptions.ReadStringArray(ctx, reader);
      bool isExe = reader.ReadBool();
      // Building through the constructor applies its null checks to the decoded values too.
      RdFcsParsingOptions res = new RdFcsParsingOptions(
        lastSourceFile,
        lightSyntax,
        conditionalCompilationDefines,
        isExe
      );
      return res;
    };

    /// <summary>
    /// Wraps the plain bool reader with SerializersEx.NullableStruct to produce a bool? reader.
    /// WriteBoolNullable is the matching writer.
    /// </summary>
    public static CtxReadDelegate<bool?> ReadBoolNullable = SerializersEx.NullableStruct<bool>(Serializers.ReadBool);

    /// <summary>
    /// Builds an array reader from the per-string reader. It is paired with WriteStringArray below.
    /// </summary>
    public static CtxReadDelegate<string[]> ReadStringArray = SerializersEx.Array<string>(Serializers.ReadString);


    /// <summary>
    /// Write instance to a buffer using write context.
    /// </summary>
    public static CtxWriteDelegate<RdFcsParsingOptions> Write = (SerializationCtx ctx, JetBrains.Serialization.UnsafeWriter writer, RdFcsParsingOptions value) =>
    {
      // The order of these writes defines the stream layout that Read expects.
      writer.Write(value.LastSourceFile);
      RdFcsParsingOptions.WriteBoolNullable(ctx, writer, value.LightSyntax);
      RdFcsParsingOptions.WriteStringArray(ctx, writer, value.ConditionalCompilationDefines);
      writer.Write(value.IsExe);
    };

    public static CtxWriteDelegate<bool?> WriteBoolNullable = SerializersEx.NullableStruct<bool>(Serializers.WriteBool);

    public static CtxWriteDelegate<string[]> WriteStringArray = SerializersEx.Array<string>(Serializers.WriteString);

  }
}
