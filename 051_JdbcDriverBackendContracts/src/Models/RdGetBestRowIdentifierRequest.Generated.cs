/*
 * Holds the table location, an integer scope and a nullable flag for a row-identifier lookup as an
 * immutable Rd value with equality, printing and serialization. Only table is required: the
 * constructor throws ArgumentNullException for it, while catalog and schema may be null. Write
 * emits catalog, schema, table, scope and nullable in that order. Read consumes them in the same
 * order and builds the instance through the constructor, so the table check also applies to values
 * read from the stream.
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
	/// <p>Asks for the columns that identify a row of a table.</p>
	/// </summary>
	public sealed class RdGetBestRowIdentifierRequest : IPrintable, IEquatable<RdGetBestRowIdentifierRequest>
	{
		public string? Catalog { get; }
		public string? Schema { get; }
		/// <summary>
		/// Never null once constructed, which is why GetHashCode and Write use it directly without
		/// a null test.
		/// </summary>
		public string Table { get; }
		/// <summary>
		/// Stored as given, with no range check, so any int passes unchanged through Equals,
		/// hashing and the stream.
		/// </summary>
		public int Scope { get; }
		public bool Nullable { get; }
		public RdGetBestRowIdentifierRequest(string? catalog, string? schema, string table, int scope, bool nullable)
		{
			// This check runs before any property is set, so no instance with a null Table can
			// exist.
			if (table == null) throw new ArgumentNullException("table");
			Catalog = catalog;
			Schema = schema;
			Table = table;
			Scope = scope;
			Nullable = nullable;
		}
		
		#region Primary constructor
		
		/// <summary>
		/// Lets callers write var (catalog, schema, table, scope, nullable) = request. The out
		/// parameters follow the constructor's parameter order.
		/// </summary>
		public void Deconstruct(out string? catalog, out string? schema, out string table, out int scope, out bool nullable)
		{
			catalog = Catalog;
			schema = Schema;
			table = Table;
			scope = Scope;
			nullable = Nullable;
		}
		#endregion
		
		#region Equality
		
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((RdGetBestRowIdentifierRequest) obj);
		}
		
		public bool Equals(RdGetBestRowIdentifierRequest? other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// Strings compare by ordinal value, with two nulls counting as equal. The int and the
			// bool compare with ==.
			return Equals(Catalog, other.Catalog) && Equals(Schema, other.Schema) && Equals(Table, other.Table) && Scope == other.Scope && Nullable == other.Nullable;
		}
		
		public override int GetHashCode()
		{
			unchecked
			{
			    var hash = 0;
			    hash = hash * 31 + (Catalog != null ? Catalog.GetHashCode() : 0);
			    hash = hash * 31 + (Schema != null ? Schema.GetHashCode() : 0);
			    // Worked example with catalog and schema null, table hash h, scope 2 and nullable
			    // true. The first two steps leave 0, then the hash becomes h, then 31h + 2, then
			    // 961h + 63, because int.GetHashCode returns the value itself and true hashes to
			    // 1.
			    hash = hash * 31 + Table.GetHashCode();
			    hash = hash * 31 + Scope.GetHashCode();
			    hash = hash * 31 + Nullable.GetHashCode();
			    return hash;
			}
		}
		#endregion
		
		#region Printable
		
		public void Print(PrettyPrinter printer)
		{
			printer.Println("RdGetBestRowIdentifierRequest (");
			using (printer.IndentCookie())
			{
				printer.Print("catalog = "); Catalog.PrintEx(printer); printer.Println();
				printer.Print("schema = "); Schema.PrintEx(printer); printer.Println();
				printer.Print("table = "); Table.PrintEx(printer); printer.Println();
				printer.Print("scope = "); Scope.PrintEx(printer); printer.Println();
				printer.Print("nullable = "); Nullable.PrintEx(printer); printer.Println();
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
		/// Must mirror Write field for field. Table uses the plain string reader because Write
		/// sends it with the plain writer, not the nullable one. Changing that on one side only
		/// would misread every field after it.
		/// </summary>
		public static CtxReadDelegate<RdGetBestRowIdentifierRequest> Read = (ctx, reader) =>
		{
			string? catalog = ReadStringNullable(ctx, reader);
			string? schema = ReadStringNullable(ctx, reader);
			string table = reader.ReadString();
			int scope = reader.ReadInt();
			bool nullable = reader.ReadBool();
			RdGetBestRowIdentifierRequest _result = new RdGetBestRowIdentifierRequest(catalog, schema, table, scope, nullable);
			return _result;
		};
		
		/// <summary>
		/// Shared by catalog and schema. It wraps the plain string reader so that a null written by
		/// WriteStringNullable comes back as null.
		/// </summary>
		public static CtxReadDelegate<string?> ReadStringNullable = JetBrains.Rd.Impl.Serializers.ReadString.NullableClass();
		
		/// <summary>
		/// Scope goes out as an int and nullable as a bool through the writer's own overloads.
		/// </summary>
		public static CtxWriteDelegate<RdGetBestRowIdentifierRequest> Write = (ctx, writer, value) =>
		{
			WriteStringNullable(ctx, writer, value.Catalog);
			WriteStringNullable(ctx, writer, value.Schema);
			writer.Write(value.Table);
			writer.Write(value.Scope);
			writer.Write(value.Nullable);
		};
		public static CtxWriteDelegate<string?> WriteStringNullable = JetBrains.Rd.Impl.Serializers.WriteString.NullableClass();
		#endregion
	}
}
