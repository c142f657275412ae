/*
 * Reports a batch that stopped with an error, holding the error message and the int results
 * gathered before it. As one kind of RdExecuteBatchResult it can go through the polymorphic base
 * serializer, while its own Read and Write put the message first and the int array second. Both
 * fields are required, and equality compares the message and the array contents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Serialization;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Util;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
// MelbeTra disable RedundantEmptyObjectCreationArgumentList
// MelbeTra disable RedundantNameQualifier

namespace JdbcDriver.Backend.Contracts.Models
{
	/// <summary>
	/// <p>The error of a batch and the counts gathered before it.</p>
	/// </summary>
	public sealed class RdExecuteBatchFailure : RdExecuteBatchResult, IEquatable<RdExecuteBatchFailure>
	{
		public string Message { get; }
		public int[] Results { get; }
		/// <summary>
		/// Null message or results throws; an empty results array is allowed and stored as passed,
		/// not copied.
		/// </summary>
		public RdExecuteBatchFailure(string message, int[] results) : base()
		{
			if (message == null) throw new ArgumentNullException("message");
			if (results == null) throw new ArgumentNullException("results");
			Message = message;
			Results = results;
		}
		
		#region Primary constructor
		
		public void Deconstruct(out string message, out int[] results)
		{
			message = Message;
			results = Results;
		}
		#endregion
		
		#region Equality
		
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((RdExecuteBatchFailure) obj);
		}
		
		public bool Equals(RdExecuteBatchFailure? other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// Results are compared element by element, so [1, 2] equals a separate [1, 2] but not
			// [2, 1].
			return Equals(Message, other.Message) && Results.SequenceEqual(other.Results);
		}
		
		public override int GetHashCode()
		{
			unchecked
			{
			    // Starts from the message hash h and yields h * 31 plus the content hash of
			    // Results, wrapping on overflow.
			    var hash = 0;
			    hash = hash * 31 + Message.GetHashCode();
			    hash = hash * 31 + Results.ContentHashCode();
			    return hash;
			}
		}
		#endregion
		
		#region Printable
		
		public override void Print(PrettyPrinter printer)
		{
			printer.Println("RdExecuteBatchFailure (");
			using (printer.IndentCookie())
			{
				printer.Print("message = "); Message.PrintEx(printer); printer.Println();
				printer.Print("results = "); Results.PrintEx(printer); printer.Println();
			}
			printer.Print(")");
		}
		
		public override string ToString()
		{
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}
		#endregion
		
		#region Serializer
		
		public static new CtxReadDelegate<RdExecuteBatchFailure> Read = (ctx, reader) =>
		{
			// Message is read before the array, the same order Write uses.
			string message = reader.ReadString();
			int[] results = ReadIntArray(ctx, reader);
			RdExecuteBatchFailure _result = new RdExecuteBatchFailure(message, results);
			return _result;
		};
		
		public static CtxReadDelegate<int[]> ReadIntArray = JetBrains.Rd.Impl.Serializers.ReadInt.Array();
		
		public static new CtxWriteDelegate<RdExecuteBatchFailure> Write = (ctx, writer, value) =>
		{
			writer.Write(value.Message);
			WriteIntArray(ctx, writer, value.Results);
		};
		public static CtxWriteDelegate<int[]> WriteIntArray = JetBrains.Rd.Impl.Serializers.WriteInt.Array();
		#endregion
	}
}
