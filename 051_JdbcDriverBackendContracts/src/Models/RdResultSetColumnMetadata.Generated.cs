/*
 * Holds one immutable description of a result set column (catalog names, display size, an int SQL
 * type code, optional precision and scale, and nine flags) and moves it across an Rd protocol
 * connection. The constructor copies every argument into a get-only property, and Deconstruct
 * hands the values back in the same order. Equality and hashing cover all nineteen values, so two
 * instances built from the same inputs match as dictionary keys or set members. Read and Write
 * encode the values by position, with no field names or tags, so both must keep exactly the same
 * order and both peers must agree on it.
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
	/// <p>Describes one column of a result set.</p>
	/// </summary>
	public sealed class RdResultSetColumnMetadata : IPrintable, IEquatable<RdResultSetColumnMetadata>
	{
		/// <summary>
		/// These names may each be null. Null stays null in equality and on the wire and is never
		/// turned into an empty string.
		/// </summary>
		public string? DatabaseName { get; }
		public string? OwnerName { get; }
		public string? TableName { get; }
		/// <summary>
		/// DisplaySize and SqlType get no range check. Any int the peer sends, negative ones
		/// included, is stored as is.
		/// </summary>
		public int DisplaySize { get; }
		public string? ColumnLabel { get; }
		public string? ColumnName { get; }
		public int SqlType { get; }
		public string? TypeName { get; }
		/// <summary>
		/// Precision and Scale are nullable, so a column can report "not given" apart from zero.
		/// Under the lifted == used in Equals, null matches only null, so null and 0 are not equal.
		/// </summary>
		public int? Precision { get; }
		public int? Scale { get; }
		/// <summary>
		/// Each flag is stored exactly as passed. The class applies no rule that ties one flag to
		/// another.
		/// </summary>
		public bool IsAutoIncrement { get; }
		public bool IsCaseSensitive { get; }
		public bool IsCurrency { get; }
		public bool IsUpdatable { get; }
		public bool IsDefinitelyUpdatable { get; }
		public bool IsNullable { get; }
		public bool IsReadonly { get; }
		public bool IsSearchable { get; }
		public bool IsSigned { get; }
		/// <summary>
		/// Parameters come in the same order the wire format uses. No argument is checked, so null
		/// names and any int values are accepted.
		/// </summary>
		public RdResultSetColumnMetadata(string? databaseName, string? ownerName, string? tableName, int displaySize, string? columnLabel, string? columnName, int sqlType, string? typeName, int? precision, int? scale, bool isAutoIncrement, bool isCaseSensitive, bool isCurrency, bool isUpdatable, bool isDefinitelyUpdatable, bool isNullable, bool isReadonly, bool isSearchable, bool isSigned)
		{
			DatabaseName = databaseName;
			OwnerName = ownerName;
			TableName = tableName;
			DisplaySize = displaySize;
			ColumnLabel = columnLabel;
			ColumnName = columnName;
			SqlType = sqlType;
			TypeName = typeName;
			Precision = precision;
			Scale = scale;
			IsAutoIncrement = isAutoIncrement;
			IsCaseSensitive = isCaseSensitive;
			IsCurrency = isCurrency;
			IsUpdatable = isUpdatable;
			IsDefinitelyUpdatable = isDefinitelyUpdatable;
			IsNullable = isNullable;
			IsReadonly = isReadonly;
			IsSearchable = isSearchable;
			IsSigned = isSigned;
		}
		
		#region Primary constructor
		
		/// <summary>
		/// Allows positional unpacking, such as var (db, owner, table, …) = meta. The order of the
		/// out parameters must stay aligned with the constructor.
		/// </summary>
		public void Deconstruct(out string? databaseName, out string? ownerName, out string? tableName, out int displaySize, out string? columnLabel, out string? columnName, out int sqlType, out string? typeName, out int? precision, out int? scale, out bool isAutoIncrement, out bool isCaseSensitive, out bool isCurrency, out bool isUpdatable, out bool isDefinitelyUpdatable, out bool isNullable, out bool isReadonly, out bool isSearchable, out bool isSigned)
		{
			databaseName = DatabaseName;
			ownerName = OwnerName;
			tableName = TableName;
			displaySize = DisplaySize;
			columnLabel = ColumnLabel;
			columnName = ColumnName;
			sqlType = SqlType;
			typeName = TypeName;
			precision = Precision;
			scale = Scale;
			isAutoIncrement = IsAutoIncrement;
			isCaseSensitive = IsCaseSensitive;
			isCurrency = IsCurrency;
			isUpdatable = IsUpdatable;
			isDefinitelyUpdatable = IsDefinitelyUpdatable;
			isNullable = IsNullable;
			isReadonly = IsReadonly;
			isSearchable = IsSearchable;
			isSigned = IsSigned;
		}
		#endregion
		
		#region Equality
		
		/// <summary>
		/// Requires the exact runtime type, not just assignability, and then defers to the typed
		/// overload. Because the class is sealed, only another RdResultSetColumnMetadata can match.
		/// </summary>
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((RdResultSetColumnMetadata) obj);
		}
		
		public bool Equals(RdResultSetColumnMetadata? other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// Strings go through static object.Equals, which treats two nulls as equal and
			// otherwise compares string content ordinally and case-sensitively. Every one of the
			// nineteen fields must match for a true result.
			return Equals(DatabaseName, other.DatabaseName) && Equals(OwnerName, other.OwnerName) && Equals(TableName, other.TableName) && DisplaySize == other.DisplaySize && Equals(ColumnLabel, other.ColumnLabel) && Equals(ColumnName, other.ColumnName) && SqlType == other.SqlType && Equals(TypeName, other.TypeName) && Precision == other.Precision && Scale == other.Scale && IsAutoIncrement == other.IsAutoIncrement && IsCaseSensitive == other.IsCaseSensitive && IsCurrency == other.IsCurrency && IsUpdatable == other.IsUpdatable && IsDefinitelyUpdatable == other.IsDefinitelyUpdatable && IsNullable == other.IsNullable && IsReadonly == other.IsReadonly && IsSearchable == other.IsSearchable && IsSigned == other.IsSigned;
		}
		
		public override int GetHashCode()
		{
			// unchecked lets the multiply-and-add fold wrap on overflow instead of throwing, even
			// when the project turns on checked arithmetic.
			unchecked
			{
			    var hash = 0;
			    // Each step multiplies the running value by 31 and adds the next field's hash, so
			    // field order changes the result, and null strings add 0. For example, with all
			    // strings null and DisplaySize 10, the value is still 0 before the DisplaySize
			    // step and 10 after it; every later step multiplies it by 31 again.
			    hash = hash * 31 + (DatabaseName != null ? DatabaseName.GetHashCode() : 0);
			    hash = hash * 31 + (OwnerName != null ? OwnerName.GetHashCode() : 0);
			    hash = hash * 31 + (TableName != null ? TableName.GetHashCode() : 0);
			    hash = hash * 31 + DisplaySize.GetHashCode();
			    hash = hash * 31 + (ColumnLabel != null ? ColumnLabel.GetHashCode() : 0);
			    hash = hash * 31 + (ColumnName != null ? ColumnName.GetHashCode() : 0);
			    hash = hash * 31 + SqlType.GetHashCode();
			    hash = hash * 31 + (TypeName != null ? TypeName.GetHashCode() : 0);
			    // A null Precision or Scale contributes 0, the same as a value of 0. Those cases
			    // therefore hash alike while still comparing unequal.
			    hash = hash * 31 + Precision.GetHashCode();
			    hash = hash * 31 + Scale.GetHashCode();
			    // bool hash codes are 1 for true and 0 for false, so each flag adds at most 1
			    // before the next multiplication.
			    hash = hash * 31 + IsAutoIncrement.GetHashCode();
			    hash = hash * 31 + IsCaseSensitive.GetHashCode();
			    hash = hash * 31 + IsCurrency.GetHashCode();
			    hash = hash * 31 + IsUpdatable.GetHashCode();
			    hash = hash * 31 + IsDefinitelyUpdatable.GetHashCode();
			    hash = hash * 31 + IsNullable.GetHashCode();
			    hash = hash * 31 + IsReadonly.GetHashCode();
			    hash = hash * 31 + IsSearchable.GetHashCode();
			    hash = hash * 31 + IsSigned.GetHashCode();
			    return hash;
			}
		}
		#endregion
		
		#region Printable
		
		/// <summary>
		/// Lists each property on its own indented line, labelled with its lower-camel name. The
		/// indent set by IndentCookie is undone when the using block ends, even if a PrintEx call
		/// throws.
		/// </summary>
		public void Print(PrettyPrinter printer)
		{
			printer.Println("RdResultSetColumnMetadata (");
			using (printer.IndentCookie())
			{
				printer.Print("databaseName = "); DatabaseName.PrintEx(printer); printer.Println();
				printer.Print("ownerName = "); OwnerName.PrintEx(printer); printer.Println();
				printer.Print("tableName = "); TableName.PrintEx(printer); printer.Println();
				printer.Print("displaySize = "); DisplaySize.PrintEx(printer); printer.Println();
				printer.Print("columnLabel = "); ColumnLabel.PrintEx(printer); printer.Println();
				printer.Print("columnName = "); ColumnName.PrintEx(printer); printer.Println();
				printer.Print("sqlType = "); SqlType.PrintEx(printer); printer.Println();
				printer.Print("typeName = "); TypeName.PrintEx(printer); printer.Println();
				printer.Print("precision = "); Precision.PrintEx(printer); printer.Println();
				printer.Print("scale = "); Scale.PrintEx(printer); printer.Println();
				printer.Print("isAutoIncrement = "); IsAutoIncrement.PrintEx(printer); printer.Println();
				printer.Print("isCaseSensitive = "); IsCaseSensitive.PrintEx(printer); printer.Println();
				printer.Print("isCurrency = "); IsCurrency.PrintEx(printer); printer.Println();
				printer.Print("isUpdatable = "); IsUpdatable.PrintEx(printer); printer.Println();
				printer.Print("isDefinitelyUpdatable = "); IsDefinitelyUpdatable.PrintEx(printer); printer.Println();
				printer.Print("isNullable = "); IsNullable.PrintEx(printer); printer.Println();
				printer.Print("isReadonly = "); IsReadonly.PrintEx(printer); printer.Println();
				printer.Print("isSearchable = "); IsSearchable.PrintEx(printer); printer.Println();
				printer.Print("isSigned = "); IsSigned.PrintEx(printer); printer.Println();
			}
			printer.Print(")");
		}
		
		/// <summary>
		/// Sends the same Print output through a SingleLinePrettyPrinter, so the multi-line layout
		/// comes out as one line of text.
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
		/// Reads fields in exactly the order Write emits them: three nullable strings, an int, two
		/// nullable strings, an int, a nullable string, two nullable ints, then nine bools. A
		/// change in order or type on either peer misreads every field after it.
		/// </summary>
		public static CtxReadDelegate<RdResultSetColumnMetadata> Read = (ctx, reader) =>
		{
			// ReadStringNullable is declared below this lambda. This works because the static
			// field is looked up each time the lambda runs, which is after type initialization has
			// assigned it.
			string? databaseName = ReadStringNullable(ctx, reader);
			string? ownerName = ReadStringNullable(ctx, reader);
			string? tableName = ReadStringNullable(ctx, reader);
			int displaySize = reader.ReadInt();
			string? columnLabel = ReadStringNullable(ctx, reader);
			string? columnName = ReadStringNullable(ctx, reader);
			int sqlType = reader.ReadInt();
			string? typeName = ReadStringNullable(ctx, reader);
			int? precision = ReadIntNullable(ctx, reader);
			int? scale = ReadIntNullable(ctx, reader);
			bool isAutoIncrement = reader.ReadBool();
			bool isCaseSensitive = reader.ReadBool();
			bool isCurrency = reader.ReadBool();
			bool isUpdatable = reader.ReadBool();
			bool isDefinitelyUpdatable = reader.ReadBool();
			bool isNullable = reader.ReadBool();
			bool isReadonly = reader.ReadBool();
			bool isSearchable = reader.ReadBool();
			bool isSigned = reader.ReadBool();
			RdResultSetColumnMetadata _result = new RdResultSetColumnMetadata(databaseName, ownerName, tableName, displaySize, columnLabel, columnName, sqlType, typeName, precision, scale, isAutoIncrement, isCaseSensitive, isCurrency, isUpdatable, isDefinitelyUpdatable, isNullable, isReadonly, isSearchable, isSigned);
			return _result;
		};
		
		/// <summary>
		/// These wrap the library's plain string and int readers with its null handling, so string?
		/// and int? fields can carry null. They must stay paired with the matching writers below.
		/// </summary>
		public static CtxReadDelegate<string?> ReadStringNullable = JetBrains.Rd.Impl.Serializers.ReadString.NullableClass();
		public static CtxReadDelegate<int?> ReadIntNullable = JetBrains.Rd.Impl.Serializers.ReadInt.NullableStruct();
		
		/// <summary>
		/// Mirrors Read field by field. The value's properties are read directly, so a null value
		/// throws NullReferenceException at the first access.
		/// </summary>
		public static CtxWriteDelegate<RdResultSetColumnMetadata> Write = (ctx, writer, value) =>
		{
			WriteStringNullable(ctx, writer, value.DatabaseName);
			WriteStringNullable(ctx, writer, value.OwnerName);
			WriteStringNullable(ctx, writer, value.TableName);
			writer.Write(value.DisplaySize);
			WriteStringNullable(ctx, writer, value.ColumnLabel);
			WriteStringNullable(ctx, writer, value.ColumnName);
			writer.Write(value.SqlType);
			WriteStringNullable(ctx, writer, value.TypeName);
			WriteIntNullable(ctx, writer, value.Precision);
			WriteIntNullable(ctx, writer, value.Scale);
			writer.Write(value.IsAutoIncrement);
			writer.Write(value.IsCaseSensitive);
			writer.Write(value.IsCurrency);
			writer.Write(value.IsUpdatable);
			writer.Write(value.IsDefinitelyUpdatable);
			writer.Write(value.IsNullable);
			writer.Write(value.IsReadonly);
			writer.Write(value.IsSearchable);
			writer.Write(value.IsSigned);
		};
		public static CtxWriteDelegate<string?> WriteStringNullable = JetBrains.Rd.Impl.Serializers.WriteString.NullableClass();
		public static CtxWriteDelegate<int?> WriteIntNullable = JetBrains.Rd.Impl.Serializers.WriteInt.NullableStruct();
		#endregion
	}
}
