/*
 * Describes a problem tied to a file, adding a path and an optional line and column to the text,
 * error code and severity kept by RdSqlProjProblem. Equality, hashing and printing cover all six
 * fields, base ones included. On the wire the base fields come first and this class's own fields
 * after, but the constructor takes path first, so Read reorders the values when it builds the
 * object.
 */
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Util;
using JetBrains.Rd.Text;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Serialization;
using JetBrains.Serialization;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Rider.Sqlproj.Worker.Backend.Generated;
using JetBrains.Lifetimes;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.dataStructures;
using JetBrains.Util.Util;
using System;

#pragma warning disable CS0169, CS8618

namespace JetBrains.Rider.Sqlproj.Worker.Backend.Generated
{
	public sealed class RdSqlProjDocumentProblem : RdSqlProjProblem
	{
		
		[JetBrains.Annotations.NotNullAttribute] 		
		public String Path
		{
			get;
			private set;
		}
		
		[JetBrains.Annotations.CanBeNullAttribute] 		
		public Int32? Line
		{
			get;
			private set;
		}
		
		[JetBrains.Annotations.CanBeNullAttribute] 		
		public Int32? Column
		{
			get;
			private set;
		}
		/// <summary>
		/// Path must not be null; text is checked by the base constructor, which runs before this
		/// body.
		/// </summary>
		public RdSqlProjDocumentProblem([JetBrains.Annotations.NotNullAttribute] String path, [JetBrains.Annotations.CanBeNullAttribute] Int32? line, [JetBrains.Annotations.CanBeNullAttribute] Int32? column, [JetBrains.Annotations.NotNullAttribute] String text, [JetBrains.Annotations.CanBeNullAttribute] Int32? errorCode, RdSqlProjDocumentProblemSeverity severity) : base (text, errorCode, severity)
		{
			if (path == null) throw new System.ArgumentNullException("path");
			
			Path = path;
			Line = line;
			Column = column;
		}
		
		
		
		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (ReferenceEquals(this, obj)) return true;
			// Because of the exact type check, a document problem never equals a non-document
			// problem with the same text, code and severity.
			if (obj.GetType() != GetType()) return false;
			return Equals((RdSqlProjDocumentProblem)obj);
		}
		
		public bool Equals(RdSqlProjDocumentProblem other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			
			// Line, Column and ErrorCode are nullable ints; Equals(object, object) treats two
			// nulls as equal and a null against a number as different.
			return Path == other.Path && Equals(Line, other.Line) && Equals(Column, other.Column) && Text == other.Text && Equals(ErrorCode, other.ErrorCode) && Severity == other.Severity;
		}
		
		[System.Diagnostics.Contracts.Pure]
		public override int GetHashCode()
		{
			unchecked
			{
				// Uses the same 31-based fold as the other types here; a present int hashes to its
				// own value, so a Line of 12 adds 12 at its step while a null Line adds 0.
				var hash = 0;
				hash = hash * 31 + Path.GetHashCode();
				hash = hash * 31 + (Line != null ? Line.GetHashCode() : 0);
				hash = hash * 31 + (Column != null ? Column.GetHashCode() : 0);
				hash = hash * 31 + Text.GetHashCode();
				hash = hash * 31 + (ErrorCode != null ? ErrorCode.GetHashCode() : 0);
				hash = hash * 31 + Severity.GetHashCode();
				return hash;
			}
		}
		public void Print(PrettyPrinter printer)
		{
			printer.Println("RdSqlProjDocumentProblem (");
			using (printer.IndentCookie()) 
			{
				printer.Print("path = "); Path.PrintEx(printer); printer.Println();
				printer.Print("line = "); Line.PrintEx(printer); printer.Println();
				printer.Print("column = "); Column.PrintEx(printer); printer.Println();
				printer.Print("text = "); Text.PrintEx(printer); printer.Println();
				printer.Print("errorCode = "); ErrorCode.PrintEx(printer); printer.Println();
				printer.Print("severity = "); Severity.PrintEx(printer); printer.Println();
			}
			printer.Print(")");
		}
		
		
		
		public override string ToString()
		{
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}
		
		/// <summary>
		/// 'new' hides the base polymorphic Read; this one parses only a document problem's body,
		/// in the order text, error code, severity, path, line, column.
		/// </summary>
		public new static CtxReadDelegate<RdSqlProjDocumentProblem> Read = (ctx, reader) =>
		{
			var readtext = reader.ReadString();
			var errorCode = ReadIntNullable(ctx, reader);
			// The severity enum travels as its int value and is cast back as is.
			var severity = (RdSqlProjDocumentProblemSeverity)reader.ReadInt();
			var readpath = reader.ReadString();
			var line = ReadIntNullable(ctx, reader);
			var column = ReadIntNullable(ctx, reader);
			return new RdSqlProjDocumentProblem(readpath, line, column, readtext, errorCode, severity);
		};
		
		/// <summary>
		/// Wraps the int reader so a missing line, column or error code comes back as null.
		/// </summary>
		public static CtxReadDelegate<Int32?> ReadIntNullable = SerializersEx.NullableStruct(Serializers.ReadInt);
		
		/// <summary>
		/// Mirrors Read: base fields first, then path, line and column; changing the order on one
		/// side alone breaks the format.
		/// </summary>
		public new static CtxWriteDelegate<RdSqlProjDocumentProblem> Write = (ctx, writer, value) =>
		{
			writer.Write(value.Text);
			WriteIntNullable(ctx, writer, value.ErrorCode);
			writer.Write((int)value.Severity);
			writer.Write(value.Path);
			WriteIntNullable(ctx, writer, value.Line);
			WriteIntNullable(ctx, writer, value.Column);
		};
		
		
		public static CtxWriteDelegate<Int32?> WriteIntNullable = SerializersEx.NullableStruct(Serializers.WriteInt);
	}
}
