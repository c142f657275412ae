/*
 * Carries the catalog, schema, table-name pattern and column-name pattern of a pseudo-column
 * lookup as an immutable value for a JetBrains Rd connection. Write puts the four nullable strings
 * on the wire one after another, and Read pulls them off in the identical sequence and passes them
 * to the constructor. Equality and the hash cover all four fields, so two requests with the same
 * texts are interchangeable as dictionary keys. Print and ToString render the fields for logs.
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
	/// <p>Asks for pseudo columns.</p>
	/// </summary>
	public sealed class RdGetPseudoColumnsRequest : IPrintable, IEquatable<RdGetPseudoColumnsRequest>
	{
		public string? Catalog { get; }
		public string? Schema { get; }
		public string? TableNamePattern { get; }
		public string? ColumnNamePattern { get; }
		/// <summary>
		/// No argument is checked; each of the four values may be null and is stored unchanged.
		/// </summary>
		public RdGetPseudoColumnsRequest(string? catalog, string? schema, string? tableNamePattern, string? columnNamePattern)
		{
			Catalog = catalog;
			Schema = schema;
			TableNamePattern = tableNamePattern;
			ColumnNamePattern = columnNamePattern;
		}
		
		#region Primary constructor
		
		/// <summary>
		/// Out order matches the constructor, so var (c, s, t, col) = request yields the fields in
		/// declaration order.
		/// </summary>
		public void Deconstruct(out string? catalog, out string? schema, out string? tableNamePattern, out string? columnNamePattern)
		{
			catalog = Catalog;
			schema = Schema;
			tableNamePattern = TableNamePattern;
			columnNamePattern = ColumnNamePattern;
		}
		#endregion
		
		#region Equality
		
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// GetType equality rather than an is test; with a sealed class both agree, and the
			// cast below cannot fail.
			if (obj.GetType() != GetType()) return false;
			return Equals((RdGetPseudoColumnsRequest) obj);
		}
		
		public bool Equals(RdGetPseudoColumnsRequest? other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// All four strings must match by ordinal value, with null matching only null; the
			// chain stops at the first difference.
			return Equals(Catalog, other.Catalog) && Equals(Schema, other.Schema) && Equals(TableNamePattern, other.TableNamePattern) && Equals(ColumnNamePattern, other.ColumnNamePattern);
		}
		
		public override int GetHashCode()
		{
			unchecked
			{
			    // Starts at 0 and applies hash * 31 + part four times in field order, unchecked so
			    // large values wrap instead of throwing; a null part contributes 0, so a request
			    // with only the catalog set hashes to the catalog's hash times 31 * 31 * 31.
			    var hash = 0;
			    hash = hash * 31 + (Catalog != null ? Catalog.GetHashCode() : 0);
			    hash = hash * 31 + (Schema != null ? Schema.GetHashCode() : 0);
			    hash = hash * 31 + (TableNamePattern != null ? TableNamePattern.GetHashCode() : 0);
			    hash = hash * 31 + (ColumnNamePattern != null ? ColumnNamePattern.GetHashCode() : 0);
			    return hash;
			}
		}
		#endregion
		
		#region Printable
		
		public void Print(PrettyPrinter printer)
		{
			printer.Println("RdGetPseudoColumnsRequest (");
			// The using block ties the indentation to the cookie's lifetime, so the closing
			// parenthesis returns to the header's level.
			using (printer.IndentCookie())
			{
				printer.Print("catalog = "); Catalog.PrintEx(printer); printer.Println();
				printer.Print("schema = "); Schema.PrintEx(printer); printer.Println();
				printer.Print("tableNamePattern = "); TableNamePattern.PrintEx(printer); printer.Println();
				printer.Print("columnNamePattern = "); ColumnNamePattern.PrintEx(printer); printer.Println();
			}
			printer.Print(")");
		}
		
		public override string ToString()
		{
			// Reuses Print with a single-line printer, so the text layout is defined in one place.
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}
		#endregion
		
		#region Serializer
		
		/// <summary>
		/// Field order here is the wire format: catalog, schema, table pattern, column pattern,
		/// mirroring Write exactly.
		/// </summary>
		public static CtxReadDelegate<RdGetPseudoColumnsRequest> Read = (ctx, reader) =>
		{
			string? catalog = ReadStringNullable(ctx, reader);
			string? schema = ReadStringNullable(ctx, reader);
			string? tableNamePattern = ReadStringNullable(ctx, reader);
			string? columnNamePattern = ReadStringNullable(ctx, reader);
			RdGetPseudoColumnsRequest _result = new RdGetPseudoColumnsRequest(catalog, schema, tableNamePattern, columnNamePattern);
			return _result;
		};
		
		/// <summary>
		/// Read refers to this field although it is declared later; that works because the lambda
		/// body runs only after type initialization is complete.
		/// </summary>
		public static CtxReadDelegate<string?> ReadStringNullable = JetBrains.Rd.Impl.Serializers.ReadString.NullableClass();
		
		/// <summary>
		/// Writes the four properties of a non-null value in wire order; a null value itself would
		/// fail when its properties are read.
		/// </summary>
		public static CtxWriteDelegate<RdGetPseudoColumnsRequest> Write = (ctx, writer, value) =>
		{
			WriteStringNullable(ctx, writer, value.Catalog);
			WriteStringNullable(ctx, writer, value.Schema);
			WriteStringNullable(ctx, writer, value.TableNamePattern);
			WriteStringNullable(ctx, writer, value.ColumnNamePattern);
		};
		public static CtxWriteDelegate<string?> WriteStringNullable = JetBrains.Rd.Impl.Serializers.WriteString.NullableClass();
		#endregion
	}
}
