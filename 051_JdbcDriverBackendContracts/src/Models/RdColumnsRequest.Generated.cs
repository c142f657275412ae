/*
 * Bundles four optional strings, a catalog and schema, table and column patterns, into one
 * immutable value that can be compared, hashed, printed and sent over the Rd protocol. The
 * constructor, Deconstruct, Equals, the hash, Print and both serializers all handle the fields in
 * the same order. Read and Write pass each string through a nullable string serializer, so a null
 * field survives the round trip. Because equality and hashing cover all four fields, two requests
 * with the same strings can stand in for each other as dictionary keys.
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
	/// <p>Asks for columns, or their privileges, by patterns.</p>
	/// </summary>
	public sealed class RdColumnsRequest : IPrintable, IEquatable<RdColumnsRequest>
	{
		public string? Catalog { get; }
		public string? SchemaPattern { get; }
		public string? TablePattern { get; }
		public string? ColumnPattern { get; }
		/// <summary>
		/// Every field accepts null and nothing is validated or trimmed, so an empty string and
		/// null stay two different values.
		/// </summary>
		public RdColumnsRequest(string? catalog, string? schemaPattern, string? tablePattern, string? columnPattern)
		{
			Catalog = catalog;
			SchemaPattern = schemaPattern;
			TablePattern = tablePattern;
			ColumnPattern = columnPattern;
		}
		
		#region Primary constructor
		
		public void Deconstruct(out string? catalog, out string? schemaPattern, out string? tablePattern, out string? columnPattern)
		{
			catalog = Catalog;
			schemaPattern = SchemaPattern;
			tablePattern = TablePattern;
			columnPattern = ColumnPattern;
		}
		#endregion
		
		#region Equality
		
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// An exact type check, so only another RdColumnsRequest can compare equal.
			if (obj.GetType() != GetType()) return false;
			return Equals((RdColumnsRequest) obj);
		}
		
		public bool Equals(RdColumnsRequest? other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// The static object.Equals counts two nulls as equal and otherwise uses string value
			// equality, so a null pattern matches only another null.
			return Equals(Catalog, other.Catalog) && Equals(SchemaPattern, other.SchemaPattern) && Equals(TablePattern, other.TablePattern) && Equals(ColumnPattern, other.ColumnPattern);
		}
		
		public override int GetHashCode()
		{
			unchecked
			{
			    var hash = 0;
			    // Each step multiplies by 31 and adds one field's hash, with null adding 0. If
			    // only Catalog is set and its string hashes to h, the result is h * 31 * 31 * 31 =
			    // h * 29791. Because of unchecked, large products wrap around instead of throwing.
			    hash = hash * 31 + (Catalog != null ? Catalog.GetHashCode() : 0);
			    hash = hash * 31 + (SchemaPattern != null ? SchemaPattern.GetHashCode() : 0);
			    hash = hash * 31 + (TablePattern != null ? TablePattern.GetHashCode() : 0);
			    hash = hash * 31 + (ColumnPattern != null ? ColumnPattern.GetHashCode() : 0);
			    return hash;
			}
		}
		#endregion
		
		#region Printable
		
		public void Print(PrettyPrinter printer)
		{
			printer.Println("RdColumnsRequest (");
			using (printer.IndentCookie())
			{
				printer.Print("catalog = "); Catalog.PrintEx(printer); printer.Println();
				printer.Print("schemaPattern = "); SchemaPattern.PrintEx(printer); printer.Println();
				printer.Print("tablePattern = "); TablePattern.PrintEx(printer); printer.Println();
				printer.Print("columnPattern = "); ColumnPattern.PrintEx(printer); printer.Println();
			}
			printer.Print(")");
		}
		
		public override string ToString()
		{
			// The single-line printer runs the same Print but flattens its indented layout into
			// one line.
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}
		#endregion
		
		#region Serializer
		
		/// <summary>
		/// The strings are read in declaration order, which must match Write exactly, because the
		/// stream carries no field names.
		/// </summary>
		public static CtxReadDelegate<RdColumnsRequest> Read = (ctx, reader) =>
		{
			string? catalog = ReadStringNullable(ctx, reader);
			string? schemaPattern = ReadStringNullable(ctx, reader);
			string? tablePattern = ReadStringNullable(ctx, reader);
			string? columnPattern = ReadStringNullable(ctx, reader);
			RdColumnsRequest _result = new RdColumnsRequest(catalog, schemaPattern, tablePattern, columnPattern);
			return _result;
		};
		
		/// <summary>
		/// Read uses this field only when it is invoked, so declaring the field after Read does not
		/// leave it null during static initialization.
		/// </summary>
		public static CtxReadDelegate<string?> ReadStringNullable = JetBrains.Rd.Impl.Serializers.ReadString.NullableClass();
		
		public static CtxWriteDelegate<RdColumnsRequest> Write = (ctx, writer, value) =>
		{
			WriteStringNullable(ctx, writer, value.Catalog);
			WriteStringNullable(ctx, writer, value.SchemaPattern);
			WriteStringNullable(ctx, writer, value.TablePattern);
			WriteStringNullable(ctx, writer, value.ColumnPattern);
		};
		public static CtxWriteDelegate<string?> WriteStringNullable = JetBrains.Rd.Impl.Serializers.WriteString.NullableClass();
		#endregion
	}
}
