/*
 * Concrete problem type whose reader RdSqlProjProblem passes to the polymorphic reader as its
 * fallback, so such an incoming problem still becomes an object with text, error code and
 * severity. It has the same three fields and the same wire layout as RdSqlProjNonDocumentProblem,
 * and equality, hashing and printing cover exactly those fields.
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
	public sealed class RdSqlProjProblem_Unknown : RdSqlProjProblem
	{
		
		/// <summary>
		/// Adds no fields; a null text throws in the base constructor.
		/// </summary>
		public RdSqlProjProblem_Unknown([JetBrains.Annotations.NotNullAttribute] String text, [JetBrains.Annotations.CanBeNullAttribute] Int32? errorCode, RdSqlProjDocumentProblemSeverity severity) : base (text, errorCode, severity)
		{
		}
		
		
		
		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (ReferenceEquals(this, obj)) return true;
			// Exact type check: an unknown problem never equals a document or non-document
			// problem, even with matching fields.
			if (obj.GetType() != GetType()) return false;
			return Equals((RdSqlProjProblem_Unknown)obj);
		}
		
		public bool Equals(RdSqlProjProblem_Unknown other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			
			// Error codes compare through Equals(object, object), so two nulls match while a null
			// and 0 differ.
			return Text == other.Text && Equals(ErrorCode, other.ErrorCode) && Severity == other.Severity;
		}
		
		[System.Diagnostics.Contracts.Pure]
		public override int GetHashCode()
		{
			unchecked
			{
				// A null error code and an error code of 0 both add 0 at their step, so they hash
				// alike while Equals still tells them apart.
				var hash = 0;
				hash = hash * 31 + Text.GetHashCode();
				hash = hash * 31 + (ErrorCode != null ? ErrorCode.GetHashCode() : 0);
				hash = hash * 31 + Severity.GetHashCode();
				return hash;
			}
		}
		public void Print(PrettyPrinter printer)
		{
			printer.Println("RdSqlProjProblem_Unknown (");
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
		/// Reads text, error code and severity in the order Write emits them.
		/// </summary>
		public new static CtxReadDelegate<RdSqlProjProblem_Unknown> Read = (ctx, reader) =>
		{
			var readtext = reader.ReadString();
			var errorCode = ReadIntNullable(ctx, reader);
			var severity = (RdSqlProjDocumentProblemSeverity)reader.ReadInt();
			return new RdSqlProjProblem_Unknown(readtext, errorCode, severity);
		};
		
		public static CtxReadDelegate<Int32?> ReadIntNullable = SerializersEx.NullableStruct(Serializers.ReadInt);
		
		/// <summary>
		/// Emits the three fields in the order Read consumes; the enum goes out as its int value.
		/// </summary>
		public new static CtxWriteDelegate<RdSqlProjProblem_Unknown> Write = (ctx, writer, value) =>
		{
			writer.Write(value.Text);
			WriteIntNullable(ctx, writer, value.ErrorCode);
			writer.Write((int)value.Severity);
		};
		
		
		public static CtxWriteDelegate<Int32?> WriteIntNullable = SerializersEx.NullableStruct(Serializers.WriteInt);
	}
}
