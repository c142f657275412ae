/*
 * Describes a problem with no file location, carrying only the text, optional error code and
 * severity from RdSqlProjProblem. Equality, hashing and printing cover those three fields. Read
 * and Write move them in the order text, error code, severity, the same order document problems
 * use for their leading fields.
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
	public sealed class RdSqlProjNonDocumentProblem : RdSqlProjProblem
	{
		
		/// <summary>
		/// Adds no state; a null text still throws in the base constructor.
		/// </summary>
		public RdSqlProjNonDocumentProblem([JetBrains.Annotations.NotNullAttribute] String text, [JetBrains.Annotations.CanBeNullAttribute] Int32? errorCode, RdSqlProjDocumentProblemSeverity severity) : base (text, errorCode, severity)
		{
		}
		
		
		
		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (ReferenceEquals(this, obj)) return true;
			// The exact type check keeps an instance from equaling an RdSqlProjProblem_Unknown
			// with identical fields.
			if (obj.GetType() != GetType()) return false;
			return Equals((RdSqlProjNonDocumentProblem)obj);
		}
		
		public bool Equals(RdSqlProjNonDocumentProblem other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			
			return Text == other.Text && Equals(ErrorCode, other.ErrorCode) && Severity == other.Severity;
		}
		
		[System.Diagnostics.Contracts.Pure]
		public override int GetHashCode()
		{
			unchecked
			{
				// With ErrorCode null the result is 961 times the text's hash plus the severity's
				// hash, wrapping on overflow.
				var hash = 0;
				hash = hash * 31 + Text.GetHashCode();
				hash = hash * 31 + (ErrorCode != null ? ErrorCode.GetHashCode() : 0);
				hash = hash * 31 + Severity.GetHashCode();
				return hash;
			}
		}
		public void Print(PrettyPrinter printer)
		{
			printer.Println("RdSqlProjNonDocumentProblem (");
			using (printer.IndentCookie()) 
			{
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
		/// Hides the base polymorphic Read and parses just this subtype's three fields.
		/// </summary>
		public new static CtxReadDelegate<RdSqlProjNonDocumentProblem> Read = (ctx, reader) =>
		{
			var readtext = reader.ReadString();
			var errorCode = ReadIntNullable(ctx, reader);
			// Severity arrives as an int and is cast to the enum as is.
			var severity = (RdSqlProjDocumentProblemSeverity)reader.ReadInt();
			return new RdSqlProjNonDocumentProblem(readtext, errorCode, severity);
		};
		
		public static CtxReadDelegate<Int32?> ReadIntNullable = SerializersEx.NullableStruct(Serializers.ReadInt);
		
		/// <summary>
		/// Writes in the order Read consumes; WriteIntNullable lets a null error code through.
		/// </summary>
		public new static CtxWriteDelegate<RdSqlProjNonDocumentProblem> Write = (ctx, writer, value) =>
		{
			writer.Write(value.Text);
			WriteIntNullable(ctx, writer, value.ErrorCode);
			writer.Write((int)value.Severity);
		};
		
		
		public static CtxWriteDelegate<Int32?> WriteIntNullable = SerializersEx.NullableStruct(Serializers.WriteInt);
	}
}
