/*
 * Represents one row of a result set as an immutable value sent over a JetBrains Rd connection: an
 * int position plus an array of column values, any of which may be null. Write emits the position
 * as a raw int followed by the array, and Read consumes them in that order before calling the
 * constructor, which rejects a null array. Equality and hashing compare the array by content, not
 * by reference, and Print renders both fields.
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
	/// <p>One row of a result set, its position (from 1) and its values as text.</p>
	/// </summary>
	public sealed class RdGetResultSetRow : IPrintable, IEquatable<RdGetResultSetRow>
	{
		public int Position { get; }
		/// <summary>
		/// The array itself is never null, but its elements may be; it is stored by reference, so
		/// changing an element later also changes this row's equality and hash.
		/// </summary>
		public string?[] Values { get; }
		public RdGetResultSetRow(int position, string?[] values)
		{
			// Guards the one non-nullable reference; a null array from any caller, including Read,
			// throws ArgumentNullException here.
			if (values == null) throw new ArgumentNullException("values");
			// Position is taken as is, with no range check.
			Position = position;
			Values = values;
		}
		
		#region Primary constructor
		
		public void Deconstruct(out int position, out string?[] values)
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
			return Equals((RdGetResultSetRow) obj);
		}
		
		public bool Equals(RdGetResultSetRow? other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// Values needs no null check here because the constructor guarantees it; SequenceEqual
			// compares element by element, so arrays of different length are unequal.
			return Position == other.Position && Values.SequenceEqual(other.Values);
		}
		
		public override int GetHashCode()
		{
			unchecked
			{
			    // Example: position 2 gives 0 * 31 + 2 = 2, then 2 * 31 = 62 plus the content hash
			    // of Values; rows with equal contents therefore hash alike even when their arrays
			    // are distinct objects.
			    var hash = 0;
			    hash = hash * 31 + Position.GetHashCode();
			    hash = hash * 31 + Values.ContentHashCode();
			    return hash;
			}
		}
		#endregion
		
		#region Printable
		
		public void Print(PrettyPrinter printer)
		{
			printer.Println("RdGetResultSetRow (");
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
		
		/// <summary>
		/// Position comes first as a plain int, then the array; Write uses the same order.
		/// </summary>
		public static CtxReadDelegate<RdGetResultSetRow> Read = (ctx, reader) =>
		{
			int position = reader.ReadInt();
			string?[] values = ReadStringNullableArray(ctx, reader);
			RdGetResultSetRow _result = new RdGetResultSetRow(position, values);
			return _result;
		};
		
		/// <summary>
		/// Element-level nullability: NullableClass is applied before Array, so each entry may be
		/// null but the array as a whole may not.
		/// </summary>
		public static CtxReadDelegate<string?[]> ReadStringNullableArray = JetBrains.Rd.Impl.Serializers.ReadString.NullableClass().Array();
		
		public static CtxWriteDelegate<RdGetResultSetRow> Write = (ctx, writer, value) =>
		{
			// Written with the writer's own int overload, matching reader.ReadInt in Read.
			writer.Write(value.Position);
			WriteStringNullableArray(ctx, writer, value.Values);
		};
		public static CtxWriteDelegate<string?[]> WriteStringNullableArray = JetBrains.Rd.Impl.Serializers.WriteString.NullableClass().Array();
		#endregion
	}
}
