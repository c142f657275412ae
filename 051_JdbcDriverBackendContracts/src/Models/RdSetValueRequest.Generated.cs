/*
 * Stores an int type code and an optional text value unchanged. It gives them value equality, a
 * 31-based hash, printed output and a two-field wire form: the int first, then the nullable
 * string.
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
	/// <p>A value for a parameter or a cell, as text, with its JDBC type; a null value is SQL NULL.</p>
	/// </summary>
	public sealed class RdSetValueRequest : IPrintable, IEquatable<RdSetValueRequest>
	{
		public int SqlType { get; }
		public string? Value { get; }
		/// <summary>
		/// Nothing is checked. Any int type code is accepted, and the value may be null or empty.
		/// </summary>
		public RdSetValueRequest(int sqlType, string? value)
		{
			SqlType = sqlType;
			Value = value;
		}
		
		#region Primary constructor
		
		public void Deconstruct(out int sqlType, out string? value)
		{
			sqlType = SqlType;
			value = Value;
		}
		#endregion
		
		#region Equality
		
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((RdSetValueRequest) obj);
		}
		
		public bool Equals(RdSetValueRequest? other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// A null Value equals only another null Value, so a null and an empty string make
			// different requests.
			return SqlType == other.SqlType && Equals(Value, other.Value);
		}
		
		public override int GetHashCode()
		{
			unchecked
			{
			    // For example, SqlType 4 with Value null gives 0 * 31 + 4 = 4, and then 4 * 31 + 0
			    // = 124.
			    var hash = 0;
			    hash = hash * 31 + SqlType.GetHashCode();
			    hash = hash * 31 + (Value != null ? Value.GetHashCode() : 0);
			    return hash;
			}
		}
		#endregion
		
		#region Printable
		
		public void Print(PrettyPrinter printer)
		{
			printer.Println("RdSetValueRequest (");
			using (printer.IndentCookie())
			{
				printer.Print("sqlType = "); SqlType.PrintEx(printer); printer.Println();
				printer.Print("value = "); Value.PrintEx(printer); printer.Println();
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
		/// Reads the int type code first and then the nullable text, the same order Write emits.
		/// </summary>
		public static CtxReadDelegate<RdSetValueRequest> Read = (ctx, reader) =>
		{
			int sqlType = reader.ReadInt();
			string? value = ReadStringNullable(ctx, reader);
			RdSetValueRequest _result = new RdSetValueRequest(sqlType, value);
			return _result;
		};
		
		public static CtxReadDelegate<string?> ReadStringNullable = JetBrains.Rd.Impl.Serializers.ReadString.NullableClass();
		
		/// <summary>
		/// Reads value's properties directly, so a null value throws NullReferenceException. The
		/// order must stay identical to Read.
		/// </summary>
		public static CtxWriteDelegate<RdSetValueRequest> Write = (ctx, writer, value) =>
		{
			writer.Write(value.SqlType);
			WriteStringNullable(ctx, writer, value.Value);
		};
		public static CtxWriteDelegate<string?> WriteStringNullable = JetBrains.Rd.Impl.Serializers.WriteString.NullableClass();
		#endregion
	}
}
