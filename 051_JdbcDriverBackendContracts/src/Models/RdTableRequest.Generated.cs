/*
 * Identifies one table by an optional catalog, an optional schema and a required table name, as an
 * immutable value. Equality, hashing and printing walk those three parts. The serializers send the
 * two optional parts through nullable string serializers and the table name as a plain string, in
 * that order.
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
	/// <p>Names one table.</p>
	/// </summary>
	public sealed class RdTableRequest : IPrintable, IEquatable<RdTableRequest>
	{
		/// <summary>
		/// Catalog and Schema may be null. Table never is.
		/// </summary>
		public string? Catalog { get; }
		public string? Schema { get; }
		public string Table { get; }
		public RdTableRequest(string? catalog, string? schema, string table)
		{
			// A null table name is rejected before anything is stored, so Table always holds a
			// string.
			if (table == null) throw new ArgumentNullException("table");
			Catalog = catalog;
			Schema = schema;
			Table = table;
		}
		
		#region Primary constructor
		
		public void Deconstruct(out string? catalog, out string? schema, out string table)
		{
			catalog = Catalog;
			schema = Schema;
			table = Table;
		}
		#endregion
		
		#region Equality
		
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((RdTableRequest) obj);
		}
		
		public bool Equals(RdTableRequest? other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// Equals(object, object) lets null catalogs or schemas match each other. Text compares
			// ordinally, so names that differ only in case are unequal.
			return Equals(Catalog, other.Catalog) && Equals(Schema, other.Schema) && Equals(Table, other.Table);
		}
		
		public override int GetHashCode()
		{
			unchecked
			{
			    var hash = 0;
			    // A null catalog or schema adds 0. With both null the running value stays 0 until
			    // the table name is added, so such a request hashes to the table name's own hash.
			    hash = hash * 31 + (Catalog != null ? Catalog.GetHashCode() : 0);
			    hash = hash * 31 + (Schema != null ? Schema.GetHashCode() : 0);
			    hash = hash * 31 + Table.GetHashCode();
			    return hash;
			}
		}
		#endregion
		
		#region Printable
		
		public void Print(PrettyPrinter printer)
		{
			printer.Println("RdTableRequest (");
			using (printer.IndentCookie())
			{
				printer.Print("catalog = "); Catalog.PrintEx(printer); printer.Println();
				printer.Print("schema = "); Schema.PrintEx(printer); printer.Println();
				printer.Print("table = "); Table.PrintEx(printer); printer.Println();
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
		
		public static CtxReadDelegate<RdTableRequest> Read = (ctx, reader) =>
		{
			// The two optional parts are read first through the nullable reader, then the table
			// name as a plain string, matching Write.
			string? catalog = ReadStringNullable(ctx, reader);
			string? schema = ReadStringNullable(ctx, reader);
			string table = reader.ReadString();
			RdTableRequest _result = new RdTableRequest(catalog, schema, table);
			return _result;
		};
		
		public static CtxReadDelegate<string?> ReadStringNullable = JetBrains.Rd.Impl.Serializers.ReadString.NullableClass();
		
		public static CtxWriteDelegate<RdTableRequest> Write = (ctx, writer, value) =>
		{
			WriteStringNullable(ctx, writer, value.Catalog);
			WriteStringNullable(ctx, writer, value.Schema);
			// The table name is written as a plain string, which the constructor's null check
			// makes possible.
			writer.Write(value.Table);
		};
		public static CtxWriteDelegate<string?> WriteStringNullable = JetBrains.Rd.Impl.Serializers.WriteString.NullableClass();
		#endregion
	}
}
