/*
 * Requests tables by an optional catalog, schema pattern and table pattern, plus an optional array
 * of table type names, as an immutable value for a JetBrains Rd connection. Write sends the three
 * strings and then the array, and Read consumes the same four items in that order before building
 * the instance. Equality and hashing compare the array by its contents, with a null array matching
 * only a null array. Print renders all four fields for logging.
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
	/// <p>Asks for tables by patterns and types.</p>
	/// </summary>
	public sealed class RdGetTablesRequest : IPrintable, IEquatable<RdGetTablesRequest>
	{
		public string? Catalog { get; }
		public string? SchemaPattern { get; }
		public string? TablePattern { get; }
		/// <summary>
		/// Null means no array at all, which is a different value from an empty array; elements are
		/// typed as non-null strings. The array is kept by reference, not copied.
		/// </summary>
		public string[]? Types { get; }
		/// <summary>
		/// Nothing is validated; any argument may be null.
		/// </summary>
		public RdGetTablesRequest(string? catalog, string? schemaPattern, string? tablePattern, string[]? types)
		{
			Catalog = catalog;
			SchemaPattern = schemaPattern;
			TablePattern = tablePattern;
			Types = types;
		}
		
		#region Primary constructor
		
		public void Deconstruct(out string? catalog, out string? schemaPattern, out string? tablePattern, out string[]? types)
		{
			catalog = Catalog;
			schemaPattern = SchemaPattern;
			tablePattern = TablePattern;
			types = Types;
		}
		#endregion
		
		#region Equality
		
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((RdGetTablesRequest) obj);
		}
		
		public bool Equals(RdGetTablesRequest? other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// A null Types equals only a null Types; when both arrays exist, SequenceEqual
			// compares them element by element, so two distinct empty arrays are equal.
			return Equals(Catalog, other.Catalog) && Equals(SchemaPattern, other.SchemaPattern) && Equals(TablePattern, other.TablePattern) && (Types == null ? other.Types == null : other.Types != null && Types.SequenceEqual(other.Types));
		}
		
		public override int GetHashCode()
		{
			unchecked
			{
			    // Fold order is catalog, schema pattern, table pattern, then types; a null array
			    // adds 0 like a null string, so a request with every field null hashes to 0.
			    var hash = 0;
			    hash = hash * 31 + (Catalog != null ? Catalog.GetHashCode() : 0);
			    hash = hash * 31 + (SchemaPattern != null ? SchemaPattern.GetHashCode() : 0);
			    hash = hash * 31 + (TablePattern != null ? TablePattern.GetHashCode() : 0);
			    // Content-based, matching the SequenceEqual in Equals, so equal arrays in
			    // different objects produce the same hash.
			    hash = hash * 31 + (Types != null ? Types.ContentHashCode() : 0);
			    return hash;
			}
		}
		#endregion
		
		#region Printable
		
		public void Print(PrettyPrinter printer)
		{
			printer.Println("RdGetTablesRequest (");
			using (printer.IndentCookie())
			{
				printer.Print("catalog = "); Catalog.PrintEx(printer); printer.Println();
				printer.Print("schemaPattern = "); SchemaPattern.PrintEx(printer); printer.Println();
				printer.Print("tablePattern = "); TablePattern.PrintEx(printer); printer.Println();
				// A null array is printed through PrintEx like the string fields.
				printer.Print("types = "); Types.PrintEx(printer); printer.Println();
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
		/// Strings first, then the nullable array, in the same sequence Write produces.
		/// </summary>
		public static CtxReadDelegate<RdGetTablesRequest> Read = (ctx, reader) =>
		{
			string? catalog = ReadStringNullable(ctx, reader);
			string? schemaPattern = ReadStringNullable(ctx, reader);
			string? tablePattern = ReadStringNullable(ctx, reader);
			string[]? types = ReadStringArrayNullable(ctx, reader);
			RdGetTablesRequest _result = new RdGetTablesRequest(catalog, schemaPattern, tablePattern, types);
			return _result;
		};
		
		public static CtxReadDelegate<string?> ReadStringNullable = JetBrains.Rd.Impl.Serializers.ReadString.NullableClass();
		/// <summary>
		/// Array().NullableClass() puts the null marker on the whole array, not on its elements, so
		/// a null array survives the trip while elements are read as plain strings.
		/// </summary>
		public static CtxReadDelegate<string[]?> ReadStringArrayNullable = JetBrains.Rd.Impl.Serializers.ReadString.Array().NullableClass();
		
		/// <summary>
		/// Writes the four parts of a non-null value in wire order.
		/// </summary>
		public static CtxWriteDelegate<RdGetTablesRequest> Write = (ctx, writer, value) =>
		{
			WriteStringNullable(ctx, writer, value.Catalog);
			WriteStringNullable(ctx, writer, value.SchemaPattern);
			WriteStringNullable(ctx, writer, value.TablePattern);
			WriteStringArrayNullable(ctx, writer, value.Types);
		};
		public static CtxWriteDelegate<string?> WriteStringNullable = JetBrains.Rd.Impl.Serializers.WriteString.NullableClass();
		/// <summary>
		/// Must stay the mirror image of ReadStringArrayNullable; the nullable wrapper is applied
		/// outside the array.
		/// </summary>
		public static CtxWriteDelegate<string[]?> WriteStringArrayNullable = JetBrains.Rd.Impl.Serializers.WriteString.Array().NullableClass();
		#endregion
	}
}
