/*
 * Holds the location of a table plus two boolean options for an index lookup as an immutable Rd
 * value. The constructor requires a table name and accepts null for catalog and schema. Equality
 * compares all five fields, and the hash combines them in declaration order. Write sends catalog,
 * schema, table, unique and approximate, and Read rebuilds the request from the same sequence
 * through the constructor.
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
	/// <p>Asks for the indexes of a table.</p>
	/// </summary>
	public sealed class RdGetIndexInfoRequest : IPrintable, IEquatable<RdGetIndexInfoRequest>
	{
		public string? Catalog { get; }
		public string? Schema { get; }
		/// <summary>
		/// Guaranteed non-null by the constructor, so hashing and Write use it without a null test.
		/// </summary>
		public string Table { get; }
		public bool Unique { get; }
		public bool Approximate { get; }
		public RdGetIndexInfoRequest(string? catalog, string? schema, string table, bool unique, bool approximate)
		{
			// Throws before any assignment, so a request always has a table.
			if (table == null) throw new ArgumentNullException("table");
			Catalog = catalog;
			Schema = schema;
			Table = table;
			Unique = unique;
			Approximate = approximate;
		}
		
		#region Primary constructor
		
		/// <summary>
		/// The out order matches the constructor's parameter order.
		/// </summary>
		public void Deconstruct(out string? catalog, out string? schema, out string table, out bool unique, out bool approximate)
		{
			catalog = Catalog;
			schema = Schema;
			table = Table;
			unique = Unique;
			approximate = Approximate;
		}
		#endregion
		
		#region Equality
		
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// Returns false for any other runtime type instead of failing on the cast.
			if (obj.GetType() != GetType()) return false;
			return Equals((RdGetIndexInfoRequest) obj);
		}
		
		public bool Equals(RdGetIndexInfoRequest? other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// The strings compare ordinally, with nulls matching nulls. The two flags must match
			// exactly.
			return Equals(Catalog, other.Catalog) && Equals(Schema, other.Schema) && Equals(Table, other.Table) && Unique == other.Unique && Approximate == other.Approximate;
		}
		
		public override int GetHashCode()
		{
			unchecked
			{
			    var hash = 0;
			    hash = hash * 31 + (Catalog != null ? Catalog.GetHashCode() : 0);
			    hash = hash * 31 + (Schema != null ? Schema.GetHashCode() : 0);
			    // Example with table hash h and the other strings null. With unique true and
			    // approximate false, the hash goes h, then 31h + 1, then 961h + 31. With the flags
			    // reversed it ends at 961h + 1, so swapping the flags changes the hash.
			    hash = hash * 31 + Table.GetHashCode();
			    hash = hash * 31 + Unique.GetHashCode();
			    hash = hash * 31 + Approximate.GetHashCode();
			    return hash;
			}
		}
		#endregion
		
		#region Printable
		
		public void Print(PrettyPrinter printer)
		{
			// Prints the five fields on indented lines between the header and the closing
			// parenthesis.
			printer.Println("RdGetIndexInfoRequest (");
			using (printer.IndentCookie())
			{
				printer.Print("catalog = "); Catalog.PrintEx(printer); printer.Println();
				printer.Print("schema = "); Schema.PrintEx(printer); printer.Println();
				printer.Print("table = "); Table.PrintEx(printer); printer.Println();
				printer.Print("unique = "); Unique.PrintEx(printer); printer.Println();
				printer.Print("approximate = "); Approximate.PrintEx(printer); printer.Println();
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
		/// Reads the two flags with ReadBool in the order Write sends them. Swapping the two reads
		/// would silently swap unique and approximate.
		/// </summary>
		public static CtxReadDelegate<RdGetIndexInfoRequest> Read = (ctx, reader) =>
		{
			string? catalog = ReadStringNullable(ctx, reader);
			string? schema = ReadStringNullable(ctx, reader);
			string table = reader.ReadString();
			bool unique = reader.ReadBool();
			bool approximate = reader.ReadBool();
			RdGetIndexInfoRequest _result = new RdGetIndexInfoRequest(catalog, schema, table, unique, approximate);
			return _result;
		};
		
		/// <summary>
		/// Used only for catalog and schema. The table name uses the plain reader.
		/// </summary>
		public static CtxReadDelegate<string?> ReadStringNullable = JetBrains.Rd.Impl.Serializers.ReadString.NullableClass();
		
		/// <summary>
		/// Writes the flags through the writer's bool overload, after the three strings.
		/// </summary>
		public static CtxWriteDelegate<RdGetIndexInfoRequest> Write = (ctx, writer, value) =>
		{
			WriteStringNullable(ctx, writer, value.Catalog);
			WriteStringNullable(ctx, writer, value.Schema);
			writer.Write(value.Table);
			writer.Write(value.Unique);
			writer.Write(value.Approximate);
		};
		public static CtxWriteDelegate<string?> WriteStringNullable = JetBrains.Rd.Impl.Serializers.WriteString.NullableClass();
		#endregion
	}
}
