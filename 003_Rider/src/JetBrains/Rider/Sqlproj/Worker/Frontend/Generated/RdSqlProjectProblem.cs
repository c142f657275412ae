using System;
using JetBrains.Collections;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Util;
using JetBrains.Serialization;
using JetBrains.Threading;

// MelbeTra disable RedundantExtendsListEntry
// MelbeTra disable RedundantUsingDirective
#pragma warning disable CS1591

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
	/// <summary>
	/// Problem tied to one project, identified by ProjectGuid. The remaining fields come from the
	/// base problem type.
	/// </summary>
	public sealed class RdSqlProjectProblem : RdSqlProjWorkerProblem
	{
		public Guid ProjectGuid { get; private set; }
		
		public RdSqlProjectProblem(Guid projectGuid, string text, string document, int? errorCode, int? line, int? column, RdSqlProjWorkerProblemSeverity severity) : base(text, document, errorCode, line, column, severity)
		{
			ProjectGuid = projectGuid;
		}

		/// <summary>
		/// Checks the equality of this class object field by field.
		/// </summary>
		/// <param name="obj">Another object to check equality with.</param>
		/// <returns>True if both object instances are equal.</returns>
		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((RdSqlProjectProblem)obj);
		}
		
		/// <summary>
		/// Checks the equality of this class object field by field.
		/// </summary>
		/// <param name="other">Another object to check equality with.</param>
		/// <returns>True if both object instances are equal.</returns>
		public bool Equals(RdSqlProjectProblem other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			// Document, ErrorCode, Line and Column may be null; the static Equals treats two nulls
			// as equal. Text uses ordinal, case-sensitive string ==.
			return ProjectGuid == other.ProjectGuid && Text == other.Text && Equals(Document, other.Document) && Equals(ErrorCode, other.ErrorCode) && Equals(Line, other.Line) && Equals(Column, other.Column) && Severity == other.Severity;
		}
		
		/// <summary>
		/// Calculates a hash code field by field.
		/// </summary>
		/// <returns>A hash code for this object.</returns>
		public override int GetHashCode()
		{
			// Overflow wraps instead of throwing. Example with two fields: hash = (0 * 31 + h1) *
			// 31 + h2 = h1 * 31 + h2.
			unchecked
			{
				var hash = 0;
				hash = hash * 31 + ProjectGuid.GetHashCode();
				hash = hash * 31 + Text.GetHashCode();
				// A null field adds 0, so it hashes the same way a field with hash code 0 would.
				hash = hash * 31 + (Document != null ? Document.GetHashCode() : 0);
				hash = hash * 31 + (ErrorCode != null ? ErrorCode.GetHashCode() : 0);
				hash = hash * 31 + (Line != null ? Line.GetHashCode() : 0);
				hash = hash * 31 + (Column != null ? Column.GetHashCode() : 0);
				hash = hash * 31 + (int) Severity;
				return hash;
			}
		}
		
		/// <summary>
		/// Pretty prints this class object field by field.
		/// </summary>
		public void Print(PrettyPrinter printer)
		{
			printer.Println("RdSqlProjectProblem (");
			using (printer.IndentCookie())
			{
				printer.Print("projectGuid = "); ProjectGuid.PrintEx(printer); printer.Println();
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
		/// Returns a string representation of this class object field by field.
		/// </summary>
		/// <returns>A pretty-printed string for this object.</returns>
		public override string ToString()
		{
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}
		
		/// <summary>
		/// A structural serializer.
		/// </summary>
		public static CtxReadDelegate<RdSqlProjectProblem> Read = (ctx, reader) =>
		{
			var text = reader.ReadString();
			// Document may be null on the wire, so it goes through the nullable string reader.
			var document = ReadStringNullable(ctx, reader);
			var errorCode = ReadIntNullable(ctx, reader);
			var line = ReadIntNullable(ctx, reader);
			var column = ReadIntNullable(ctx, reader);
			// Severity travels as its int value and is cast back without a range check.
			var severity = (RdSqlProjWorkerProblemSeverity) reader.ReadInt();
			// ProjectGuid is read last because Write sends it after Severity. The base fields come
			// first in both. Moving it in only one of the two breaks every later read.
			return new RdSqlProjectProblem(reader.ReadGuid(), text, document, errorCode, line, column, severity);
		};
		
		/// <summary>
		/// Wraps the plain string reader so that a null Document survives the round trip.
		/// </summary>
		public static CtxReadDelegate<string> ReadStringNullable = SerializersEx.NullableClass<string>(Serializers.ReadString);
		
		public static CtxReadDelegate<int?> ReadIntNullable = SerializersEx.NullableStruct<int>(Serializers.ReadInt);
		/// <summary>
		/// A structural serializer.
		/// </summary>
		public static CtxWriteDelegate<RdSqlProjectProblem> Write = (ctx, writer, value) =>
		{
			// Field order here must match Read exactly. There are no field tags, so position alone
			// identifies each value.
			writer.Write(value.Text);
			WriteStringNullable(ctx, writer, value.Document);
			WriteIntNullable(ctx, writer, value.ErrorCode);
			WriteIntNullable(ctx, writer, value.Line);
			WriteIntNullable(ctx, writer, value.Column);
			writer.Write((int) value.Severity);
			writer.Write(value.ProjectGuid);
		};
		
		public static CtxWriteDelegate<string> WriteStringNullable = SerializersEx.NullableClass<string>(Serializers.WriteString);
		
		
		public static CtxWriteDelegate<int?> WriteIntNullable = SerializersEx.NullableStruct<int>(Serializers.WriteInt);
	}
}
