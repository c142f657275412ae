/*
 * Carries the values for one new row across the Rd protocol as an array of optional set-value
 * requests. The constructor rejects a null array but accepts an empty one and null slots. Equality
 * and hashing compare the array by content. The static Read and Write delegates move the whole
 * array, each slot with its own null marker.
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
	/// <p>Inserts a row; a null entry leaves its column to its default.</p>
	/// </summary>
	public sealed class RdInsertRowRequest : IPrintable, IEquatable<RdInsertRowRequest>
	{
		public RdSetValueRequest?[] Values { get; }
		public RdInsertRowRequest(RdSetValueRequest?[] values)
		{
			// Because a null array is refused here, Values is never null for equality, hashing or
			// serialization; an empty array is allowed.
			if (values == null) throw new ArgumentNullException("values");
			Values = values;
		}
		
		#region Primary constructor
		
		public void Deconstruct(out RdSetValueRequest?[] values)
		{
			values = Values;
		}
		#endregion
		
		#region Equality
		
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((RdInsertRowRequest) obj);
		}
		
		public bool Equals(RdInsertRowRequest? other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// Compares slot by slot with the default equality of RdSetValueRequest. Two distinct
			// arrays with equal contents and nulls in the same slots are therefore equal.
			return Values.SequenceEqual(other.Values);
		}
		
		public override int GetHashCode()
		{
			unchecked
			{
			    var hash = 0;
			    // A content hash is used to stay consistent with the content-based Equals. With
			    // one field the result is just that content hash, since 0*31 adds nothing.
			    hash = hash * 31 + Values.ContentHashCode();
			    return hash;
			}
		}
		#endregion
		
		#region Printable
		
		public void Print(PrettyPrinter printer)
		{
			printer.Println("RdInsertRowRequest (");
			using (printer.IndentCookie())
			{
				printer.Print("values = "); Values.PrintEx(printer); printer.Println();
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
		
		public static CtxReadDelegate<RdInsertRowRequest> Read = (ctx, reader) =>
		{
			// Read and Write use matching composite delegates, so the slot count and each slot's
			// null state survive the trip.
			RdSetValueRequest?[] values = ReadRdSetValueRequestNullableArray(ctx, reader);
			RdInsertRowRequest _result = new RdInsertRowRequest(values);
			return _result;
		};
		
		/// <summary>
		/// NullableClass wraps each element before Array wraps the whole. Slots may therefore be
		/// null, while the array itself carries no null marker.
		/// </summary>
		public static CtxReadDelegate<RdSetValueRequest?[]> ReadRdSetValueRequestNullableArray = RdSetValueRequest.Read.NullableClass().Array();
		
		public static CtxWriteDelegate<RdInsertRowRequest> Write = (ctx, writer, value) =>
		{
			WriteRdSetValueRequestNullableArray(ctx, writer, value.Values);
		};
		public static CtxWriteDelegate<RdSetValueRequest?[]> WriteRdSetValueRequestNullableArray = RdSetValueRequest.Write.NullableClass().Array();
		#endregion
	}
}
