/*
 * Carries a problem report for one schema compare session: the base problem fields plus the
 * session's Guid. Read and Write stream the base fields first and the Guid last. Equals and
 * GetHashCode both cover all seven values, so equal reports also hash alike in hashed collections.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Util;
using JetBrains.Serialization;
using JetBrains.Threading;

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
  /// <summary>
  /// <p>Describes an error / problem / warning reported for a schema compare session.</p>
  /// </summary>
  public sealed class RdSchemaCompareSessionProblem : RdSqlProjWorkerProblem
  {
    /// <summary>
    /// Ties the problem to a session. It is not part of the base problem and is serialized after
    /// all base fields.
    /// </summary>
    public Guid SessionId { get; private set; }
    public RdSchemaCompareSessionProblem(Guid sessionId, string text, string document, int? errorCode, int? line, int? column, RdSqlProjWorkerProblemSeverity severity) : base(
      text, 
      document, 
      errorCode, 
      line, 
      column, 
      severity)
    {
      SessionId = sessionId;
    }
    #region Serialization
    public static new CtxReadDelegate<RdSchemaCompareSessionProblem> Read = (ctx, reader) =>
    {
      var text = reader.ReadString();
      var document = ReadStringNullable(ctx, reader);
      var errorCode = ReadIntNullable(ctx, reader);
      var line = ReadIntNullable(ctx, reader);
      var column = ReadIntNullable(ctx, reader);
      // Severity travels as its int value and is cast back to the enum.
      var severity = (RdSqlProjWorkerProblemSeverity)reader.ReadInt();
      // The Guid is read here, after severity, because Write puts SessionId last. All earlier
      // fields are already held in locals, so the constructor's argument order does not change the
      // stream order.
      return new RdSchemaCompareSessionProblem(
        reader.ReadGuid(),
        text,
        document,
        errorCode,
        line,
        column,
        severity
      );
    };
    public static CtxReadDelegate<string> ReadStringNullable = SerializersEx.NullableClass<string>(Serializers.ReadString);
    public static CtxReadDelegate<int?> ReadIntNullable = SerializersEx.NullableStruct<int>(Serializers.ReadInt);
    /// <summary>
    /// Base fields go out in the same order Read takes them, and the nullable delegates let
    /// Document, ErrorCode, Line and Column be null.
    /// </summary>
    public static new CtxWriteDelegate<RdSchemaCompareSessionProblem> Write = (ctx, writer, value) =>
    {
      writer.Write(value.Text);
      WriteStringNullable(ctx, writer, value.Document);
      WriteIntNullable(ctx, writer, value.ErrorCode);
      WriteIntNullable(ctx, writer, value.Line);
      WriteIntNullable(ctx, writer, value.Column);
      writer.Write((int)value.Severity);
      writer.Write(value.SessionId);
    };
    public static CtxWriteDelegate<string> WriteStringNullable = SerializersEx.NullableClass<string>(Serializers.WriteString);
    public static CtxWriteDelegate<int?> WriteIntNullable = SerializersEx.NullableStruct<int>(Serializers.WriteInt);
    #endregion
    #region Equals/GetHashCode
    /// <summary>
    /// Returns true only for an object of this exact runtime type, then defers to the typed
    /// overload.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      return obj.GetType() == GetType() && Equals((RdSchemaCompareSessionProblem) obj);
    }
    /// <summary>
    /// Document is compared in a null-safe way. The nullable ints compare with lifted ==, so two
    /// nulls are equal and null never equals a number.
    /// </summary>
    public bool Equals(RdSchemaCompareSessionProblem other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return SessionId == other.SessionId
        && Text == other.Text
        && (Document == null ? other.Document == null : Document.Equals(other.Document))
        && ErrorCode == other.ErrorCode
        && Line == other.Line
        && Column == other.Column
        && Severity == other.Severity;
    }
    /// <summary>
    /// Folds each field in with multiplier 31, in the same order as Equals. A null field adds 0 but
    /// still shifts the hash: with hash h before Document, a null Document gives h*31. unchecked
    /// lets the arithmetic wrap on overflow.
    /// </summary>
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        hash = (hash * 31) + SessionId.GetHashCode();
        hash = (hash * 31) + Text.GetHashCode();
        hash = (hash * 31) + (Document != null ? Document.GetHashCode() : 0);
        hash = (hash * 31) + (ErrorCode != null ? ErrorCode.GetHashCode() : 0);
        hash = (hash * 31) + (Line != null ? Line.GetHashCode() : 0);
        hash = (hash * 31) + (Column != null ? Column.GetHashCode() : 0);
        hash = (hash * 31) + (int) Severity;
        return hash;
      }
    }
    #endregion
    /// <summary>
    /// Uses the same layout as the session's Print, listing the Guid first and then the base
    /// fields.
    /// </summary>
    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdSchemaCompareSessionProblem (");
      using (printer.IndentCookie())
      {
        printer.Print("sessionId = "); SessionId.PrintEx(printer); printer.Println();
        printer.Print("text = "); Text.PrintEx(printer); printer.Println();
        printer.Print("document = "); Document.PrintEx(printer); printer.Println();
        printer.Print("errorCode = "); ErrorCode.PrintEx(printer); printer.Println();
        printer.Print("line = "); Line.PrintEx(printer); printer.Println();
        printer.Print("column = "); Column.PrintEx(printer); printer.Println();
        printer.Print("severity = "); Severity.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    /// <summary>
    /// Renders Print on a single line.
    /// </summary>
    public override string ToString()
    {
      SingleLinePrettyPrinter printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
}
