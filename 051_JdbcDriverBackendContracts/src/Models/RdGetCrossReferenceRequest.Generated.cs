/*
 * Describes a lookup between a parent table and a foreign table as an immutable value that Rd
 * sends between peers. Each table is named by an optional catalog, an optional schema and a
 * required table name. The constructor rejects a null for either table name and stores everything
 * else as given. Equality, hashing, printing and the Read and Write delegates all walk the six
 * fields parent first, then foreign. The stream matches values to fields by position alone, so
 * both peers must keep that order.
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
	/// <p>Asks for the foreign keys between two tables.</p>
	/// </summary>
	public sealed class RdGetCrossReferenceRequest : IPrintable, IEquatable<RdGetCrossReferenceRequest>
	{
		public string? ParentCatalog { get; }
		public string? ParentSchema { get; }
		/// <summary>
		/// Required, like ForeignTable. The other four location values may be null.
		/// </summary>
		public string ParentTable { get; }
		public string? ForeignCatalog { get; }
		public string? ForeignSchema { get; }
		public string ForeignTable { get; }
		public RdGetCrossReferenceRequest(string? parentCatalog, string? parentSchema, string parentTable, string? foreignCatalog, string? foreignSchema, string foreignTable)
		{
			// The parent table is checked first, so when both names are null the exception names
			// parentTable. Both checks run before any assignment.
			if (parentTable == null) throw new ArgumentNullException("parentTable");
			if (foreignTable == null) throw new ArgumentNullException("foreignTable");
			ParentCatalog = parentCatalog;
			ParentSchema = parentSchema;
			ParentTable = parentTable;
			ForeignCatalog = foreignCatalog;
			ForeignSchema = foreignSchema;
			ForeignTable = foreignTable;
		}
		
		#region Primary constructor
		
		/// <summary>
		/// The out order matches the constructor, so positional deconstruction returns the parent
		/// values before the foreign ones.
		/// </summary>
		public void Deconstruct(out string? parentCatalog, out string? parentSchema, out string parentTable, out string? foreignCatalog, out string? foreignSchema, out string foreignTable)
		{
			parentCatalog = ParentCatalog;
			parentSchema = ParentSchema;
			parentTable = ParentTable;
			foreignCatalog = ForeignCatalog;
			foreignSchema = ForeignSchema;
			foreignTable = ForeignTable;
		}
		#endregion
		
		#region Equality
		
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// The runtime-type test lets Equals(object) return false instead of throwing when
			// given some other type.
			if (obj.GetType() != GetType()) return false;
			return Equals((RdGetCrossReferenceRequest) obj);
		}
		
		public bool Equals(RdGetCrossReferenceRequest? other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// Each value is compared only with the same role in the other request. Swapping the
			// parent and foreign tables therefore gives an unequal request, even though the same
			// six strings appear.
			return Equals(ParentCatalog, other.ParentCatalog) && Equals(ParentSchema, other.ParentSchema) && Equals(ParentTable, other.ParentTable) && Equals(ForeignCatalog, other.ForeignCatalog) && Equals(ForeignSchema, other.ForeignSchema) && Equals(ForeignTable, other.ForeignTable);
		}
		
		public override int GetHashCode()
		{
			unchecked
			{
			    var hash = 0;
			    // Each field is folded in as hash * 31 + fieldHash, so position matters. If only
			    // parentTable (hash p) and foreignTable (hash f) are set, the result is 29791p +
			    // f, because p is multiplied by 31 three more times. That differs from 29791f + p,
			    // so swapping the two tables usually changes the hash.
			    hash = hash * 31 + (ParentCatalog != null ? ParentCatalog.GetHashCode() : 0);
			    hash = hash * 31 + (ParentSchema != null ? ParentSchema.GetHashCode() : 0);
			    hash = hash * 31 + ParentTable.GetHashCode();
			    hash = hash * 31 + (ForeignCatalog != null ? ForeignCatalog.GetHashCode() : 0);
			    hash = hash * 31 + (ForeignSchema != null ? ForeignSchema.GetHashCode() : 0);
			    hash = hash * 31 + ForeignTable.GetHashCode();
			    return hash;
			}
		}
		#endregion
		
		#region Printable
		
		public void Print(PrettyPrinter printer)
		{
			// Output opens with the type name, lists the six fields one per indented line, and
			// ends with ")" without a line break.
			printer.Println("RdGetCrossReferenceRequest (");
			using (printer.IndentCookie())
			{
				printer.Print("parentCatalog = "); ParentCatalog.PrintEx(printer); printer.Println();
				printer.Print("parentSchema = "); ParentSchema.PrintEx(printer); printer.Println();
				printer.Print("parentTable = "); ParentTable.PrintEx(printer); printer.Println();
				printer.Print("foreignCatalog = "); ForeignCatalog.PrintEx(printer); printer.Println();
				printer.Print("foreignSchema = "); ForeignSchema.PrintEx(printer); printer.Println();
				printer.Print("foreignTable = "); ForeignTable.PrintEx(printer); printer.Println();
			}
			printer.Print(")");
		}
		
		public override string ToString()
		{
			// A SingleLinePrettyPrinter renders the same layout as Print, but on a single line.
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}
		#endregion
		
		#region Serializer
		
		/// <summary>
		/// All six values are read before the constructor runs, so the constructor's null checks
		/// also cover data that arrives from the stream.
		/// </summary>
		public static CtxReadDelegate<RdGetCrossReferenceRequest> Read = (ctx, reader) =>
		{
			string? parentCatalog = ReadStringNullable(ctx, reader);
			string? parentSchema = ReadStringNullable(ctx, reader);
			string parentTable = reader.ReadString();
			string? foreignCatalog = ReadStringNullable(ctx, reader);
			string? foreignSchema = ReadStringNullable(ctx, reader);
			string foreignTable = reader.ReadString();
			RdGetCrossReferenceRequest _result = new RdGetCrossReferenceRequest(parentCatalog, parentSchema, parentTable, foreignCatalog, foreignSchema, foreignTable);
			return _result;
		};
		
		/// <summary>
		/// Used for the four optional location values. The two table names use reader.ReadString
		/// directly.
		/// </summary>
		public static CtxReadDelegate<string?> ReadStringNullable = JetBrains.Rd.Impl.Serializers.ReadString.NullableClass();
		
		/// <summary>
		/// The write order parentCatalog, parentSchema, parentTable, foreignCatalog, foreignSchema,
		/// foreignTable is the layout Read expects. The table names go through the plain writer.
		/// </summary>
		public static CtxWriteDelegate<RdGetCrossReferenceRequest> Write = (ctx, writer, value) =>
		{
			WriteStringNullable(ctx, writer, value.ParentCatalog);
			WriteStringNullable(ctx, writer, value.ParentSchema);
			writer.Write(value.ParentTable);
			WriteStringNullable(ctx, writer, value.ForeignCatalog);
			WriteStringNullable(ctx, writer, value.ForeignSchema);
			writer.Write(value.ForeignTable);
		};
		public static CtxWriteDelegate<string?> WriteStringNullable = JetBrains.Rd.Impl.Serializers.WriteString.NullableClass();
		#endregion
	}
}
