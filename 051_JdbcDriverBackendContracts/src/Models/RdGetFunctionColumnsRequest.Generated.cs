/*
 * Carries four optional filters for a function parameter and column lookup as an immutable Rd
 * value. The constructor stores the values without checks. Equality and hashing treat a null as a
 * real value that matches only another null. Print and ToString show all four fields. Read and
 * Write transfer them in the order catalog, schemaPattern, functionPattern, columnPattern, and any
 * change to that order must be made on both peers together.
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
	/// <p>Asks for the parameters and columns of functions.</p>
	/// </summary>
	public sealed class RdGetFunctionColumnsRequest : IPrintable, IEquatable<RdGetFunctionColumnsRequest>
	{
		/// <summary>
		/// None of the four values is required. Null is accepted for each, and strings are kept as
		/// given, without trimming or validation.
		/// </summary>
		public string? Catalog { get; }
		public string? SchemaPattern { get; }
		public string? FunctionPattern { get; }
		public string? ColumnPattern { get; }
		public RdGetFunctionColumnsRequest(string? catalog, string? schemaPattern, string? functionPattern, string? columnPattern)
		{
			Catalog = catalog;
			SchemaPattern = schemaPattern;
			FunctionPattern = functionPattern;
			ColumnPattern = columnPattern;
		}
		
		#region Primary constructor
		
		/// <summary>
		/// Returns the values in constructor order, so a request can be unpacked and rebuilt with
		/// the same arguments.
		/// </summary>
		public void Deconstruct(out string? catalog, out string? schemaPattern, out string? functionPattern, out string? columnPattern)
		{
			catalog = Catalog;
			schemaPattern = SchemaPattern;
			functionPattern = FunctionPattern;
			columnPattern = ColumnPattern;
		}
		#endregion
		
		#region Equality
		
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// Since the class is sealed, this runtime-type check simply rejects any object that is
			// not this request type.
			if (obj.GetType() != GetType()) return false;
			return Equals((RdGetFunctionColumnsRequest) obj);
		}
		
		public bool Equals(RdGetFunctionColumnsRequest? other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// Uses ordinal, case-sensitive string equality, and null matches only null. A pattern
			// of "a%" therefore does not equal "A%".
			return Equals(Catalog, other.Catalog) && Equals(SchemaPattern, other.SchemaPattern) && Equals(FunctionPattern, other.FunctionPattern) && Equals(ColumnPattern, other.ColumnPattern);
		}
		
		public override int GetHashCode()
		{
			unchecked
			{
			    var hash = 0;
			    // Example: if only ColumnPattern is set, with hash c, the three earlier steps
			    // leave 0 and the result is c. If only Catalog is set, with hash k, the result is
			    // 29791k, because k is multiplied by 31 three more times.
			    hash = hash * 31 + (Catalog != null ? Catalog.GetHashCode() : 0);
			    hash = hash * 31 + (SchemaPattern != null ? SchemaPattern.GetHashCode() : 0);
			    hash = hash * 31 + (FunctionPattern != null ? FunctionPattern.GetHashCode() : 0);
			    hash = hash * 31 + (ColumnPattern != null ? ColumnPattern.GetHashCode() : 0);
			    return hash;
			}
		}
		#endregion
		
		#region Printable
		
		public void Print(PrettyPrinter printer)
		{
			// Prints one indented line per field between the header and the closing parenthesis.
			printer.Println("RdGetFunctionColumnsRequest (");
			using (printer.IndentCookie())
			{
				printer.Print("catalog = "); Catalog.PrintEx(printer); printer.Println();
				printer.Print("schemaPattern = "); SchemaPattern.PrintEx(printer); printer.Println();
				printer.Print("functionPattern = "); FunctionPattern.PrintEx(printer); printer.Println();
				printer.Print("columnPattern = "); ColumnPattern.PrintEx(printer); printer.Println();
			}
			printer.Print(")");
		}
		
		public override string ToString()
		{
			// Gives the Print layout on one line through a SingleLinePrettyPrinter.
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}
		#endregion
		
		#region Serializer
		
		/// <summary>
		/// Four nullable reads in the same order Write uses. Any extra or missing read would shift
		/// every later value into the wrong field.
		/// </summary>
		public static CtxReadDelegate<RdGetFunctionColumnsRequest> Read = (ctx, reader) =>
		{
			string? catalog = ReadStringNullable(ctx, reader);
			string? schemaPattern = ReadStringNullable(ctx, reader);
			string? functionPattern = ReadStringNullable(ctx, reader);
			string? columnPattern = ReadStringNullable(ctx, reader);
			RdGetFunctionColumnsRequest _result = new RdGetFunctionColumnsRequest(catalog, schemaPattern, functionPattern, columnPattern);
			return _result;
		};
		
		/// <summary>
		/// Wraps the plain string reader so that a null written by WriteStringNullable comes back
		/// as null, not as an empty string.
		/// </summary>
		public static CtxReadDelegate<string?> ReadStringNullable = JetBrains.Rd.Impl.Serializers.ReadString.NullableClass();
		
		/// <summary>
		/// Every field goes through the nullable writer, so a request whose values are all null can
		/// still be sent.
		/// </summary>
		public static CtxWriteDelegate<RdGetFunctionColumnsRequest> Write = (ctx, writer, value) =>
		{
			WriteStringNullable(ctx, writer, value.Catalog);
			WriteStringNullable(ctx, writer, value.SchemaPattern);
			WriteStringNullable(ctx, writer, value.FunctionPattern);
			WriteStringNullable(ctx, writer, value.ColumnPattern);
		};
		public static CtxWriteDelegate<string?> WriteStringNullable = JetBrains.Rd.Impl.Serializers.WriteString.NullableClass();
		#endregion
	}
}
