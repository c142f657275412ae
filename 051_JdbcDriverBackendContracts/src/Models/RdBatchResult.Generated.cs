/*
 * Holds the outcome of a batch run: one integer result per statement, a flag saying whether an
 * exception occurred, and an optional message. It provides element-wise equality, pretty printing
 * and Rd wire serializers. Read and Write must handle the fields in the same order: int array,
 * then bool, then nullable string.
 */
using System;
using System.Linq;
using JetBrains.Collections;
using JetBrains.Serialization;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Util;
using JetBrains.Diagnostics;
// MelbeTra disable RedundantEmptyObjectCreationArgumentList
// MelbeTra disable RedundantNameQualifier

namespace JdbcDriver.Backend.Contracts.Models
{
	/// <summary>
	/// <p>Represents result of executing batches by backend.</p>
	/// </summary>
	public sealed class RdBatchResult : IPrintable, IEquatable<RdBatchResult>
	{
		public int[] StatementsResults { get; }
		public bool HasException { get; }
		public string? Message { get; }
		public RdBatchResult(int[] statementsResults, bool hasException, string? message)
		{
			// Read also builds through this constructor, so a deserialized null array is rejected
			// here too.
			if (statementsResults == null) throw new ArgumentNullException("statementsResults");
			StatementsResults = statementsResults;
			HasException = hasException;
			Message = message;
		}
		
		#region Primary constructor
		
		public void Deconstruct(out int[] statementsResults, out bool hasException, out string? message)
		{
			statementsResults = StatementsResults;
			hasException = HasException;
			message = Message;
		}
		#endregion
		
		#region Equality
		
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// The class is sealed, so this exact type check rejects any object that is not an
			// RdBatchResult.
			if (obj.GetType() != GetType()) return false;
			return Equals((RdBatchResult) obj);
		}
		
		public bool Equals(RdBatchResult? other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// Arrays are compared element by element, not by reference, so separate arrays with
			// equal contents count as equal. Two null messages are also equal.
			return StatementsResults.SequenceEqual(other.StatementsResults) && HasException == other.HasException && Equals(Message, other.Message);
		}
		
		public override int GetHashCode()
		{
			// Overflow wraps instead of throwing. Each field is folded in as hash * 31 +
			// fieldHash, so starting from 0 the first step leaves just the array's hash.
			unchecked
			{
			    var hash = 0;
			    
			    hash = hash * 31 + StatementsResults.ContentHashCode();
			    hash = hash * 31 + HasException.GetHashCode();
			    hash = hash * 31 + (Message != null ? Message.GetHashCode() : 0);
			    return hash;
			}
		}
		#endregion
		
		#region Printable
		
		public void Print(PrettyPrinter printer)
		{
			printer.Println("RdBatchResult (");
			using (printer.IndentCookie())
			{
				printer.Print("statementsResults = "); StatementsResults.PrintEx(printer); printer.Println();
				printer.Print("hasException = "); HasException.PrintEx(printer); printer.Println();
				printer.Print("message = "); Message.PrintEx(printer); printer.Println();
			}
			printer.Print(")");
		}
		
		public override string ToString()
		{
			// This reuses Print with a single-line printer, so ToString stays in sync with the
			// printed field layout.
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}
		#endregion
		
		#region Serializer
		
		/// <summary>
		/// This must mirror Write's field order exactly, or the fields after the first mismatch are
		/// misread.
		/// </summary>
		public static CtxReadDelegate<RdBatchResult> Read = (ctx, reader) =>
		{
			int[] statementsResults = Serializers.ReadIntArray(ctx, reader);
			bool hasException = reader.ReadBool();
			string? message = ReadStringNullable(ctx, reader);
			RdBatchResult _result = new RdBatchResult(statementsResults, hasException, message);
			return _result;
		};
		
		/// <summary>
		/// The lambda in Read looks up this field only when it is invoked, so declaring it later
		/// causes no null reference.
		/// </summary>
		public static CtxReadDelegate<string?> ReadStringNullable = SerializersEx.NullableClass(Serializers.ReadString);
		
		public static CtxWriteDelegate<RdBatchResult> Write = (ctx, writer, value) =>
		{
			Serializers.WriteIntArray(ctx, writer, value.StatementsResults);
			writer.Write(value.HasException);
			WriteStringNullable(ctx, writer, value.Message);
		};
		
		public static CtxWriteDelegate<string?> WriteStringNullable = SerializersEx.NullableClass(Serializers.WriteString);
		#endregion
	}
}
