/*
 * Wraps an optional catalog and an optional schema-name pattern into an immutable request sent
 * over a JetBrains Rd connection. The static Write delegate serializes the catalog first and the
 * pattern second, and Read restores them in that order, so swapping either side would exchange the
 * two values without error. Equals and GetHashCode treat requests with the same two strings as
 * equal, null only matching null.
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
	/// <p>Asks for schemas by pattern.</p>
	/// </summary>
	public sealed class RdGetSchemasRequest : IPrintable, IEquatable<RdGetSchemasRequest>
	{
		public string? Catalog { get; }
		public string? SchemaNamePattern { get; }
		/// <summary>
		/// Either argument may be null and is stored unchanged; nothing is validated.
		/// </summary>
		public RdGetSchemasRequest(string? catalog, string? schemaNamePattern)
		{
			Catalog = catalog;
			SchemaNamePattern = schemaNamePattern;
		}
		
		#region Primary constructor
		
		/// <summary>
		/// Pairs with the constructor: var (catalog, pattern) = request.
		/// </summary>
		public void Deconstruct(out string? catalog, out string? schemaNamePattern)
		{
			catalog = Catalog;
			schemaNamePattern = SchemaNamePattern;
		}
		#endregion
		
		#region Equality
		
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// Requires the exact same runtime type before the typed comparison.
			if (obj.GetType() != GetType()) return false;
			return Equals((RdGetSchemasRequest) obj);
		}
		
		public bool Equals(RdGetSchemasRequest? other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// Two requests with null catalogs and equal patterns are equal; a null and an empty
			// string are not.
			return Equals(Catalog, other.Catalog) && Equals(SchemaNamePattern, other.SchemaNamePattern);
		}
		
		public override int GetHashCode()
		{
			unchecked
			{
			    // Example with both fields null: 0 * 31 + 0 = 0, then 0 * 31 + 0 = 0, so such a
			    // request hashes to 0.
			    var hash = 0;
			    hash = hash * 31 + (Catalog != null ? Catalog.GetHashCode() : 0);
			    hash = hash * 31 + (SchemaNamePattern != null ? SchemaNamePattern.GetHashCode() : 0);
			    return hash;
			}
		}
		#endregion
		
		#region Printable
		
		public void Print(PrettyPrinter printer)
		{
			printer.Println("RdGetSchemasRequest (");
			// Indentation lasts only inside the using block, and the final parenthesis is printed
			// after it ends.
			using (printer.IndentCookie())
			{
				printer.Print("catalog = "); Catalog.PrintEx(printer); printer.Println();
				printer.Print("schemaNamePattern = "); SchemaNamePattern.PrintEx(printer); printer.Println();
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
		/// Order matters: catalog, then schema-name pattern, the same as Write.
		/// </summary>
		public static CtxReadDelegate<RdGetSchemasRequest> Read = (ctx, reader) =>
		{
			string? catalog = ReadStringNullable(ctx, reader);
			string? schemaNamePattern = ReadStringNullable(ctx, reader);
			RdGetSchemasRequest _result = new RdGetSchemasRequest(catalog, schemaNamePattern);
			return _result;
		};
		
		/// <summary>
		/// A string reader that also accepts a null value, used for both fields.
		/// </summary>
		public static CtxReadDelegate<string?> ReadStringNullable = JetBrains.Rd.Impl.Serializers.ReadString.NullableClass();
		
		/// <summary>
		/// Expects a non-null value; its two properties are written in wire order.
		/// </summary>
		public static CtxWriteDelegate<RdGetSchemasRequest> Write = (ctx, writer, value) =>
		{
			WriteStringNullable(ctx, writer, value.Catalog);
			WriteStringNullable(ctx, writer, value.SchemaNamePattern);
		};
		public static CtxWriteDelegate<string?> WriteStringNullable = JetBrains.Rd.Impl.Serializers.WriteString.NullableClass();
		#endregion
	}
}
