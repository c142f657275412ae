/*
 * Reports a batch whose statements all ran, holding their int results. As one kind of
 * RdExecuteBatchResult it can go through the polymorphic base serializer, and its own Read and
 * Write carry only the int array. Equality and hashing use the array's contents.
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
	/// <p>The counts of all statements of the batch.</p>
	/// </summary>
	public sealed class RdExecuteBatchSuccess : RdExecuteBatchResult, IEquatable<RdExecuteBatchSuccess>
	{
		public int[] Results { get; }
		/// <summary>
		/// Null results throws; an empty array is accepted and stored as passed, not copied.
		/// </summary>
		public RdExecuteBatchSuccess(int[] results) : base()
		{
			if (results == null) throw new ArgumentNullException("results");
			Results = results;
		}
		
		#region Primary constructor
		
		public void Deconstruct(out int[] results)
		{
			results = Results;
		}
		#endregion
		
		#region Equality
		
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((RdExecuteBatchSuccess) obj);
		}
		
		public bool Equals(RdExecuteBatchSuccess? other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// Compared element by element, so equal counts in the same order make two successes
			// equal.
			return Results.SequenceEqual(other.Results);
		}
		
		public override int GetHashCode()
		{
			unchecked
			{
			    var hash = 0;
			    // With only one field the result is 0 * 31 plus the array's content hash, which is
			    // just that content hash.
			    hash = hash * 31 + Results.ContentHashCode();
			    return hash;
			}
		}
		#endregion
		
		#region Printable
		
		public override void Print(PrettyPrinter printer)
		{
			printer.Println("RdExecuteBatchSuccess (");
			using (printer.IndentCookie())
			{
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
		
		public static new CtxReadDelegate<RdExecuteBatchSuccess> Read = (ctx, reader) =>
		{
			// The whole wire form is the int array, matching what Write emits.
			int[] results = ReadIntArray(ctx, reader);
			RdExecuteBatchSuccess _result = new RdExecuteBatchSuccess(results);
			return _result;
		};
		
		public static CtxReadDelegate<int[]> ReadIntArray = JetBrains.Rd.Impl.Serializers.ReadInt.Array();
		
		public static new CtxWriteDelegate<RdExecuteBatchSuccess> Write = (ctx, writer, value) =>
		{
			WriteIntArray(ctx, writer, value.Results);
		};
		public static CtxWriteDelegate<int[]> WriteIntArray = JetBrains.Rd.Impl.Serializers.WriteInt.Array();
		#endregion
	}
}
