/*
 * Carries four optional filters for a procedure parameter and column lookup as an immutable value
 * that Rd can transfer. The constructor stores them as given. Equals and GetHashCode work on all
 * four values, and Print and ToString expose them as text. Write sends catalog, schemaPattern,
 * procedureNamePattern and columnNamePattern in that order, and Read must consume the same
 * sequence. Reordering either side alone would put each value into the wrong field on the other
 * peer.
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
	/// <p>Asks for the parameters and columns of procedures.</p>
	/// </summary>
	public sealed class RdGetProcedureColumnsRequest : IPrintable, IEquatable<RdGetProcedureColumnsRequest>
	{
		/// <summary>
		/// May be null, as may the three patterns, and nothing here is validated.
		/// </summary>
		public string? Catalog { get; }
		public string? SchemaPattern { get; }
		public string? ProcedureNamePattern { get; }
		public string? ColumnNamePattern { get; }
		/// <summary>
		/// Performs no checks, so any combination of nulls and strings forms a valid request.
		/// </summary>
		public RdGetProcedureColumnsRequest(string? catalog, string? schemaPattern, string? procedureNamePattern, string? columnNamePattern)
		{
			Catalog = catalog;
			SchemaPattern = schemaPattern;
			ProcedureNamePattern = procedureNamePattern;
			ColumnNamePattern = columnNamePattern;
		}
		
		#region Primary constructor
		
		/// <summary>
		/// Returns the values in constructor order for positional deconstruction.
		/// </summary>
		public void Deconstruct(out string? catalog, out string? schemaPattern, out string? procedureNamePattern, out string? columnNamePattern)
		{
			catalog = Catalog;
			schemaPattern = SchemaPattern;
			procedureNamePattern = ProcedureNamePattern;
			columnNamePattern = ColumnNamePattern;
		}
		#endregion
		
		#region Equality
		
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// The runtime-type comparison turns an object of another type into a false result
			// before the cast is reached.
			if (obj.GetType() != GetType()) return false;
			return Equals((RdGetProcedureColumnsRequest) obj);
		}
		
		public bool Equals(RdGetProcedureColumnsRequest? other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// Strings compare ordinally and case-sensitively, and null equals only null. Null and
			// an empty pattern are therefore different requests.
			return Equals(Catalog, other.Catalog) && Equals(SchemaPattern, other.SchemaPattern) && Equals(ProcedureNamePattern, other.ProcedureNamePattern) && Equals(ColumnNamePattern, other.ColumnNamePattern);
		}
		
		public override int GetHashCode()
		{
			unchecked
			{
			    var hash = 0;
			    // Example: with only Catalog set, to hash k, the result is 29791k (k times 31
			    // cubed). With only ColumnNamePattern set, to hash c, the result is c. Equal
			    // requests always give equal hashes because both use the same four values.
			    hash = hash * 31 + (Catalog != null ? Catalog.GetHashCode() : 0);
			    hash = hash * 31 + (SchemaPattern != null ? SchemaPattern.GetHashCode() : 0);
			    hash = hash * 31 + (ProcedureNamePattern != null ? ProcedureNamePattern.GetHashCode() : 0);
			    hash = hash * 31 + (ColumnNamePattern != null ? ColumnNamePattern.GetHashCode() : 0);
			    return hash;
			}
		}
		#endregion
		
		#region Printable
		
		public void Print(PrettyPrinter printer)
		{
			// The header line names the type, each field follows on an indented line, and the
			// output ends with ")" and no newline.
			printer.Println("RdGetProcedureColumnsRequest (");
			using (printer.IndentCookie())
			{
				printer.Print("catalog = "); Catalog.PrintEx(printer); printer.Println();
				printer.Print("schemaPattern = "); SchemaPattern.PrintEx(printer); printer.Println();
				printer.Print("procedureNamePattern = "); ProcedureNamePattern.PrintEx(printer); printer.Println();
				printer.Print("columnNamePattern = "); ColumnNamePattern.PrintEx(printer); printer.Println();
			}
			printer.Print(")");
		}
		
		public override string ToString()
		{
			// Produces the Print layout on one line with a SingleLinePrettyPrinter.
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}
		#endregion
		
		#region Serializer
		
		/// <summary>
		/// Reads four nullable strings in Write's order, then builds the request. No other checks
		/// are applied to what arrives.
		/// </summary>
		public static CtxReadDelegate<RdGetProcedureColumnsRequest> Read = (ctx, reader) =>
		{
			string? catalog = ReadStringNullable(ctx, reader);
			string? schemaPattern = ReadStringNullable(ctx, reader);
			string? procedureNamePattern = ReadStringNullable(ctx, reader);
			string? columnNamePattern = ReadStringNullable(ctx, reader);
			RdGetProcedureColumnsRequest _result = new RdGetProcedureColumnsRequest(catalog, schemaPattern, procedureNamePattern, columnNamePattern);
			return _result;
		};
		
		/// <summary>
		/// Wraps the plain string reader so that nulls written by WriteStringNullable are restored
		/// as null.
		/// </summary>
		public static CtxReadDelegate<string?> ReadStringNullable = JetBrains.Rd.Impl.Serializers.ReadString.NullableClass();
		
		/// <summary>
		/// This sequence is the stream layout that Read expects.
		/// </summary>
		public static CtxWriteDelegate<RdGetProcedureColumnsRequest> Write = (ctx, writer, value) =>
		{
			WriteStringNullable(ctx, writer, value.Catalog);
			WriteStringNullable(ctx, writer, value.SchemaPattern);
			WriteStringNullable(ctx, writer, value.ProcedureNamePattern);
			WriteStringNullable(ctx, writer, value.ColumnNamePattern);
		};
		public static CtxWriteDelegate<string?> WriteStringNullable = JetBrains.Rd.Impl.Serializers.WriteString.NullableClass();
		#endregion
	}
}
