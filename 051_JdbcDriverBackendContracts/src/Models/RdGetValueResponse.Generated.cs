/*
 * Carries one out-parameter result across the Rd protocol as three values: an int position, an int
 * type code and an optional text form. Instances are immutable. Equality, hashing and printing all
 * use the same three fields. The static Read and Write delegates put them on the wire in the order
 * Index, SqlType, Value, and both sides must keep that order.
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
	/// <p>The value of an out parameter after execution, as text.</p>
	/// </summary>
	public sealed class RdGetValueResponse : IPrintable, IEquatable<RdGetValueResponse>
	{
		public int Index { get; }
		public int SqlType { get; }
		public string? Value { get; }
		public RdGetValueResponse(int index, int sqlType, string? value)
		{
			Index = index;
			SqlType = sqlType;
			Value = value;
		}
		
		#region Primary constructor
		
		/// <summary>
		/// Lets callers unpack a response by position, e.g. var (i, t, v) = response, in the same
		/// field order as the constructor.
		/// </summary>
		public void Deconstruct(out int index, out int sqlType, out string? value)
		{
			index = Index;
			sqlType = SqlType;
			value = Value;
		}
		#endregion
		
		#region Equality
		
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// The class is sealed, so this check only turns away objects of other types before the
			// cast below.
			if (obj.GetType() != GetType()) return false;
			return Equals((RdGetValueResponse) obj);
		}
		
		public bool Equals(RdGetValueResponse? other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// The static object.Equals treats two null Values as equal, so a response with no text
			// still matches an identical one.
			return Index == other.Index && SqlType == other.SqlType && Equals(Value, other.Value);
		}
		
		public override int GetHashCode()
		{
			unchecked
			{
			    // Each field is folded in with factor 31, and Int32.GetHashCode is the value
			    // itself. For Index 1, SqlType 4 and a null Value the result is
			    // ((0*31+1)*31+4)*31+0 = 1085. Overflow wraps inside unchecked instead of
			    // throwing.
			    var hash = 0;
			    hash = hash * 31 + Index.GetHashCode();
			    hash = hash * 31 + SqlType.GetHashCode();
			    hash = hash * 31 + (Value != null ? Value.GetHashCode() : 0);
			    return hash;
			}
		}
		#endregion
		
		#region Printable
		
		public void Print(PrettyPrinter printer)
		{
			printer.Println("RdGetValueResponse (");
			using (printer.IndentCookie())
			{
				printer.Print("index = "); Index.PrintEx(printer); printer.Println();
				printer.Print("sqlType = "); SqlType.PrintEx(printer); printer.Println();
				printer.Print("value = "); Value.PrintEx(printer); printer.Println();
			}
			printer.Print(")");
		}
		
		public override string ToString()
		{
			// Produces the same content as the nested Print output, but on one line.
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}
		#endregion
		
		#region Serializer
		
		public static CtxReadDelegate<RdGetValueResponse> Read = (ctx, reader) =>
		{
			// Fields are read in exactly the order Write emits them; reordering either side would
			// desynchronize the stream.
			int index = reader.ReadInt();
			int sqlType = reader.ReadInt();
			// The lambda looks up ReadStringNullable when it runs, not when this field is
			// initialized, so declaring that delegate further down is harmless.
			string? value = ReadStringNullable(ctx, reader);
			RdGetValueResponse _result = new RdGetValueResponse(index, sqlType, value);
			return _result;
		};
		
		/// <summary>
		/// Wraps the plain string reader as nullable, so a null Value survives the round trip;
		/// WriteStringNullable below is its matching writer.
		/// </summary>
		public static CtxReadDelegate<string?> ReadStringNullable = JetBrains.Rd.Impl.Serializers.ReadString.NullableClass();
		
		public static CtxWriteDelegate<RdGetValueResponse> Write = (ctx, writer, value) =>
		{
			writer.Write(value.Index);
			writer.Write(value.SqlType);
			WriteStringNullable(ctx, writer, value.Value);
		};
		public static CtxWriteDelegate<string?> WriteStringNullable = JetBrains.Rd.Impl.Serializers.WriteString.NullableClass();
		#endregion
	}
}
