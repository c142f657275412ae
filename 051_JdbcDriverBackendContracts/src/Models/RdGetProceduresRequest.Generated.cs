/*
 * Holds an optional catalog, schema and procedure-name pattern as an immutable value passed over a
 * JetBrains Rd connection. The static Write delegate sends the three strings in a fixed order, and
 * Read takes them back in that same order to rebuild an equal instance, so the two must always
 * change together. Equals and GetHashCode compare the strings by value. Print lays the fields out
 * for diagnostics, and ToString reuses it.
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
	/// <p>Asks for procedures by patterns.</p>
	/// </summary>
	public sealed class RdGetProceduresRequest : IPrintable, IEquatable<RdGetProceduresRequest>
	{
		public string? Catalog { get; }
		public string? Schema { get; }
		public string? ProcedureNamePattern { get; }
		/// <summary>
		/// Keeps the arguments as given with no checks, so any field may be null; with getter-only
		/// properties an instance never changes after this runs.
		/// </summary>
		public RdGetProceduresRequest(string? catalog, string? schema, string? procedureNamePattern)
		{
			Catalog = catalog;
			Schema = schema;
			ProcedureNamePattern = procedureNamePattern;
		}
		
		#region Primary constructor
		
		/// <summary>
		/// Supports var (catalog, schema, pattern) = request; the out parameters follow the
		/// constructor's order.
		/// </summary>
		public void Deconstruct(out string? catalog, out string? schema, out string? procedureNamePattern)
		{
			catalog = Catalog;
			schema = Schema;
			procedureNamePattern = ProcedureNamePattern;
		}
		#endregion
		
		#region Equality
		
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// The exact type test keeps equality symmetric; as the class is sealed, it passes only
			// for another instance of this class.
			if (obj.GetType() != GetType()) return false;
			return Equals((RdGetProceduresRequest) obj);
		}
		
		public bool Equals(RdGetProceduresRequest? other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// Static object.Equals counts two nulls as equal and otherwise compares strings by
			// ordinal value, so a null catalog differs from an empty one.
			return Equals(Catalog, other.Catalog) && Equals(Schema, other.Schema) && Equals(ProcedureNamePattern, other.ProcedureNamePattern);
		}
		
		public override int GetHashCode()
		{
			unchecked
			{
			    // Each field is folded in as hash * 31 + fieldHash, wrapping on overflow; a null
			    // field adds 0, so a request with all three fields null hashes to 0.
			    var hash = 0;
			    hash = hash * 31 + (Catalog != null ? Catalog.GetHashCode() : 0);
			    hash = hash * 31 + (Schema != null ? Schema.GetHashCode() : 0);
			    hash = hash * 31 + (ProcedureNamePattern != null ? ProcedureNamePattern.GetHashCode() : 0);
			    return hash;
			}
		}
		#endregion
		
		#region Printable
		
		public void Print(PrettyPrinter printer)
		{
			printer.Println("RdGetProceduresRequest (");
			using (printer.IndentCookie())
			{
				printer.Print("catalog = "); Catalog.PrintEx(printer); printer.Println();
				printer.Print("schema = "); Schema.PrintEx(printer); printer.Println();
				printer.Print("procedureNamePattern = "); ProcedureNamePattern.PrintEx(printer); printer.Println();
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
		/// Reads in Write's order; since all three fields are strings, a change of order on one
		/// side would not throw but would silently swap values.
		/// </summary>
		public static CtxReadDelegate<RdGetProceduresRequest> Read = (ctx, reader) =>
		{
			string? catalog = ReadStringNullable(ctx, reader);
			string? schema = ReadStringNullable(ctx, reader);
			string? procedureNamePattern = ReadStringNullable(ctx, reader);
			RdGetProceduresRequest _result = new RdGetProceduresRequest(catalog, schema, procedureNamePattern);
			return _result;
		};
		
		/// <summary>
		/// Declared after Read, yet Read's lambda looks this field up only when invoked, by which
		/// time every static initializer has run.
		/// </summary>
		public static CtxReadDelegate<string?> ReadStringNullable = JetBrains.Rd.Impl.Serializers.ReadString.NullableClass();
		
		/// <summary>
		/// value must be non-null, because its properties are read directly; each field goes
		/// through the null-accepting string writer.
		/// </summary>
		public static CtxWriteDelegate<RdGetProceduresRequest> Write = (ctx, writer, value) =>
		{
			WriteStringNullable(ctx, writer, value.Catalog);
			WriteStringNullable(ctx, writer, value.Schema);
			WriteStringNullable(ctx, writer, value.ProcedureNamePattern);
		};
		public static CtxWriteDelegate<string?> WriteStringNullable = JetBrains.Rd.Impl.Serializers.WriteString.NullableClass();
		#endregion
	}
}
