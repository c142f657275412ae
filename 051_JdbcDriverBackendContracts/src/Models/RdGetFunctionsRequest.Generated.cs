/*
 * Holds three optional filters for a function lookup as an immutable value with value equality,
 * text output and Rd stream transfer. The constructor stores the catalog, schema pattern and
 * function name pattern without checks. Write sends them in that order, and Read reads them back
 * in the same order before calling the constructor. All three are nullable on both ends.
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
	/// <p>Asks for functions by patterns.</p>
	/// </summary>
	public sealed class RdGetFunctionsRequest : IPrintable, IEquatable<RdGetFunctionsRequest>
	{
		/// <summary>
		/// May be null, like the two patterns. No value is validated here.
		/// </summary>
		public string? Catalog { get; }
		public string? SchemaPattern { get; }
		public string? FunctionNamePattern { get; }
		public RdGetFunctionsRequest(string? catalog, string? schemaPattern, string? functionNamePattern)
		{
			Catalog = catalog;
			SchemaPattern = schemaPattern;
			FunctionNamePattern = functionNamePattern;
		}
		
		#region Primary constructor
		
		/// <summary>
		/// Supports var (catalog, schemaPattern, functionNamePattern) = request, in constructor
		/// order.
		/// </summary>
		public void Deconstruct(out string? catalog, out string? schemaPattern, out string? functionNamePattern)
		{
			catalog = Catalog;
			schemaPattern = SchemaPattern;
			functionNamePattern = FunctionNamePattern;
		}
		#endregion
		
		#region Equality
		
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// A type test before the cast means a non-request argument gives false rather than an
			// InvalidCastException.
			if (obj.GetType() != GetType()) return false;
			return Equals((RdGetFunctionsRequest) obj);
		}
		
		public bool Equals(RdGetFunctionsRequest? other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// Ordinal, case-sensitive comparison, with two nulls counting as equal.
			return Equals(Catalog, other.Catalog) && Equals(SchemaPattern, other.SchemaPattern) && Equals(FunctionNamePattern, other.FunctionNamePattern);
		}
		
		public override int GetHashCode()
		{
			unchecked
			{
			    var hash = 0;
			    // A null adds 0. With only Catalog set, to a string with hash k, the result is
			    // 961k, because two more steps each multiply by 31. With all three values null,
			    // the hash is 0.
			    hash = hash * 31 + (Catalog != null ? Catalog.GetHashCode() : 0);
			    hash = hash * 31 + (SchemaPattern != null ? SchemaPattern.GetHashCode() : 0);
			    hash = hash * 31 + (FunctionNamePattern != null ? FunctionNamePattern.GetHashCode() : 0);
			    return hash;
			}
		}
		#endregion
		
		#region Printable
		
		public void Print(PrettyPrinter printer)
		{
			// Each field gets its own indented line, and the final ")" is left without a line
			// break.
			printer.Println("RdGetFunctionsRequest (");
			using (printer.IndentCookie())
			{
				printer.Print("catalog = "); Catalog.PrintEx(printer); printer.Println();
				printer.Print("schemaPattern = "); SchemaPattern.PrintEx(printer); printer.Println();
				printer.Print("functionNamePattern = "); FunctionNamePattern.PrintEx(printer); printer.Println();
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
		/// Reads the values in the exact order Write sends them. ReadStringNullable is looked up
		/// when the lambda runs, so its later declaration causes no problem.
		/// </summary>
		public static CtxReadDelegate<RdGetFunctionsRequest> Read = (ctx, reader) =>
		{
			string? catalog = ReadStringNullable(ctx, reader);
			string? schemaPattern = ReadStringNullable(ctx, reader);
			string? functionNamePattern = ReadStringNullable(ctx, reader);
			RdGetFunctionsRequest _result = new RdGetFunctionsRequest(catalog, schemaPattern, functionNamePattern);
			return _result;
		};
		
		/// <summary>
		/// Wraps the plain string reader so that a transmitted null is restored as null.
		/// </summary>
		public static CtxReadDelegate<string?> ReadStringNullable = JetBrains.Rd.Impl.Serializers.ReadString.NullableClass();
		
		/// <summary>
		/// The call sequence here is the stream layout that Read depends on.
		/// </summary>
		public static CtxWriteDelegate<RdGetFunctionsRequest> Write = (ctx, writer, value) =>
		{
			WriteStringNullable(ctx, writer, value.Catalog);
			WriteStringNullable(ctx, writer, value.SchemaPattern);
			WriteStringNullable(ctx, writer, value.FunctionNamePattern);
		};
		public static CtxWriteDelegate<string?> WriteStringNullable = JetBrains.Rd.Impl.Serializers.WriteString.NullableClass();
		#endregion
	}
}
