/*
 * Carries one row update over the Rd protocol: a position and one optional set-value request per
 * column. Instances are immutable and compare and hash by content. They print through
 * PrettyPrinter and are read and written by the static delegates, which handle the position first
 * and the array second.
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
	/// <p>Changes the row at the position; a null entry leaves its column as it is.</p>
	/// </summary>
	public sealed class RdUpdateRowRequest : IPrintable, IEquatable<RdUpdateRowRequest>
	{
		public int Position { get; }
		public RdSetValueRequest?[] Values { get; }
		public RdUpdateRowRequest(int position, RdSetValueRequest?[] values)
		{
			// Only the array itself is required. Its entries may be null, each one leaving its
			// column as it is.
			if (values == null) throw new ArgumentNullException("values");
			Position = position;
			Values = values;
		}
		
		#region Primary constructor
		
		public void Deconstruct(out int position, out RdSetValueRequest?[] values)
		{
			position = Position;
			values = Values;
		}
		#endregion
		
		#region Equality
		
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((RdUpdateRowRequest) obj);
		}
		
		public bool Equals(RdUpdateRowRequest? other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// SequenceEqual compares the arrays item by item with each item's Equals, so two
			// requests built from different arrays with equal items are equal.
			return Position == other.Position && Values.SequenceEqual(other.Values);
		}
		
		public override int GetHashCode()
		{
			unchecked
			{
			    var hash = 0;
			    hash = hash * 31 + Position.GetHashCode();
			    // The content hash agrees with SequenceEqual above. For position 3 the first step
			    // gives 0 * 31 + 3 = 3, and this step gives 3 * 31 = 93 plus the array's content
			    // hash. Unchecked lets the products wrap instead of throwing.
			    hash = hash * 31 + Values.ContentHashCode();
			    return hash;
			}
		}
		#endregion
		
		#region Printable
		
		public void Print(PrettyPrinter printer)
		{
			printer.Println("RdUpdateRowRequest (");
			using (printer.IndentCookie())
			{
				printer.Print("position = "); Position.PrintEx(printer); printer.Println();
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
		
		public static CtxReadDelegate<RdUpdateRowRequest> Read = (ctx, reader) =>
		{
			// Reads in the same order Write uses: the int first, then the array.
			int position = reader.ReadInt();
			RdSetValueRequest?[] values = ReadRdSetValueRequestNullableArray(ctx, reader);
			RdUpdateRowRequest _result = new RdUpdateRowRequest(position, values);
			return _result;
		};
		
		/// <summary>
		/// The Read lambda above reads this field only when it runs, so the field is already set by
		/// then even though it is declared after Read.
		/// </summary>
		public static CtxReadDelegate<RdSetValueRequest?[]> ReadRdSetValueRequestNullableArray = RdSetValueRequest.Read.NullableClass().Array();
		
		public static CtxWriteDelegate<RdUpdateRowRequest> Write = (ctx, writer, value) =>
		{
			writer.Write(value.Position);
			WriteRdSetValueRequestNullableArray(ctx, writer, value.Values);
		};
		public static CtxWriteDelegate<RdSetValueRequest?[]> WriteRdSetValueRequestNullableArray = RdSetValueRequest.Write.NullableClass().Array();
		#endregion
	}
}
