/*
 * Models a request for super types of user-defined types as an immutable value that crosses a
 * JetBrains Rd connection: an optional catalog, schema pattern and type-name pattern. The static
 * Write delegate serializes the three strings in order, and the static Read delegate reads them
 * back in that same order and constructs a new instance equal to the one written. Equality and
 * hashing are value-based across all three fields. Print and ToString give a field-by-field view
 * for diagnostics.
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
	/// <p>Asks for the super types of user-defined types.</p>
	/// </summary>
	public sealed class RdGetSuperTypesRequest : IPrintable, IEquatable<RdGetSuperTypesRequest>
	{
		public string? Catalog { get; }
		public string? SchemaPattern { get; }
		public string? TypeNamePattern { get; }
		/// <summary>
		/// Accepts any combination of nulls; values are assigned directly, and no property can be
		/// set afterwards.
		/// </summary>
		public RdGetSuperTypesRequest(string? catalog, string? schemaPattern, string? typeNamePattern)
		{
			Catalog = catalog;
			SchemaPattern = schemaPattern;
			TypeNamePattern = typeNamePattern;
		}
		
		#region Primary constructor
		
		/// <summary>
		/// Yields catalog, schema pattern and type-name pattern in constructor order.
		/// </summary>
		public void Deconstruct(out string? catalog, out string? schemaPattern, out string? typeNamePattern)
		{
			catalog = Catalog;
			schemaPattern = SchemaPattern;
			typeNamePattern = TypeNamePattern;
		}
		#endregion
		
		#region Equality
		
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// The runtime types must match exactly; otherwise the result is false without
			// comparing fields.
			if (obj.GetType() != GetType()) return false;
			return Equals((RdGetSuperTypesRequest) obj);
		}
		
		public bool Equals(RdGetSuperTypesRequest? other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// Equal only when all three strings are equal by ordinal value, treating two nulls as
			// equal.
			return Equals(Catalog, other.Catalog) && Equals(SchemaPattern, other.SchemaPattern) && Equals(TypeNamePattern, other.TypeNamePattern);
		}
		
		public override int GetHashCode()
		{
			unchecked
			{
			    // The 31-based fold uses unchecked arithmetic, so a long run of multiplications
			    // wraps silently; null fields contribute 0.
			    var hash = 0;
			    hash = hash * 31 + (Catalog != null ? Catalog.GetHashCode() : 0);
			    hash = hash * 31 + (SchemaPattern != null ? SchemaPattern.GetHashCode() : 0);
			    hash = hash * 31 + (TypeNamePattern != null ? TypeNamePattern.GetHashCode() : 0);
			    return hash;
			}
		}
		#endregion
		
		#region Printable
		
		public void Print(PrettyPrinter printer)
		{
			printer.Println("RdGetSuperTypesRequest (");
			// The indent applies to the field lines only; it ends with the using block, before the
			// closing parenthesis.
			using (printer.IndentCookie())
			{
				printer.Print("catalog = "); Catalog.PrintEx(printer); printer.Println();
				printer.Print("schemaPattern = "); SchemaPattern.PrintEx(printer); printer.Println();
				printer.Print("typeNamePattern = "); TypeNamePattern.PrintEx(printer); printer.Println();
			}
			printer.Print(")");
		}
		
		/// <summary>
		/// Delegates to Print, so both outputs stay consistent.
		/// </summary>
		public override string ToString()
		{
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}
		#endregion
		
		#region Serializer
		
		/// <summary>
		/// Mirrors Write's order: catalog, then schema pattern, then type-name pattern.
		/// </summary>
		public static CtxReadDelegate<RdGetSuperTypesRequest> Read = (ctx, reader) =>
		{
			string? catalog = ReadStringNullable(ctx, reader);
			string? schemaPattern = ReadStringNullable(ctx, reader);
			string? typeNamePattern = ReadStringNullable(ctx, reader);
			RdGetSuperTypesRequest _result = new RdGetSuperTypesRequest(catalog, schemaPattern, typeNamePattern);
			return _result;
		};
		
		/// <summary>
		/// Read's lambda reaches this field only when it runs, after all static fields have been
		/// set.
		/// </summary>
		public static CtxReadDelegate<string?> ReadStringNullable = JetBrains.Rd.Impl.Serializers.ReadString.NullableClass();
		
		/// <summary>
		/// Each string goes through the null-accepting writer, so null fields are serialized
		/// instead of throwing.
		/// </summary>
		public static CtxWriteDelegate<RdGetSuperTypesRequest> Write = (ctx, writer, value) =>
		{
			WriteStringNullable(ctx, writer, value.Catalog);
			WriteStringNullable(ctx, writer, value.SchemaPattern);
			WriteStringNullable(ctx, writer, value.TypeNamePattern);
		};
		public static CtxWriteDelegate<string?> WriteStringNullable = JetBrains.Rd.Impl.Serializers.WriteString.NullableClass();
		#endregion
	}
}
