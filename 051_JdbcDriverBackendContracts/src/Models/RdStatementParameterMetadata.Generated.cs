/*
 * Carries the description of one statement parameter as the server reports it: name, SQL type
 * code, type name, direction, precision, scale, a nullability code and a signed flag. The object
 * is immutable. Equality, hashing and printing walk the same eight fields, and the serializers
 * move them in constructor order. Unlike the entity types it has no id and no base class, only
 * IPrintable.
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
	/// <p>What the server tells of a statement parameter.</p>
	/// </summary>
	public sealed class RdStatementParameterMetadata : IPrintable, IEquatable<RdStatementParameterMetadata>
	{
		/// <summary>
		/// Name and TypeName may be null. Every other field is a plain value and is always present.
		/// </summary>
		public string? Name { get; }
		public int SqlType { get; }
		public string? TypeName { get; }
		public int Direction { get; }
		public int Precision { get; }
		public int Scale { get; }
		/// <summary>
		/// IsNullable is an int, not a bool, and is kept as received. IsSigned is the only bool
		/// field.
		/// </summary>
		public int IsNullable { get; }
		public bool IsSigned { get; }
		/// <summary>
		/// The constructor stores every value as given, with no range or null checks.
		/// </summary>
		public RdStatementParameterMetadata(string? name, int sqlType, string? typeName, int direction, int precision, int scale, int isNullable, bool isSigned)
		{
			Name = name;
			SqlType = sqlType;
			TypeName = typeName;
			Direction = direction;
			Precision = precision;
			Scale = scale;
			IsNullable = isNullable;
			IsSigned = isSigned;
		}
		
		#region Primary constructor
		
		public void Deconstruct(out string? name, out int sqlType, out string? typeName, out int direction, out int precision, out int scale, out int isNullable, out bool isSigned)
		{
			name = Name;
			sqlType = SqlType;
			typeName = TypeName;
			direction = Direction;
			precision = Precision;
			scale = Scale;
			isNullable = IsNullable;
			isSigned = IsSigned;
		}
		#endregion
		
		#region Equality
		
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// The runtime types must match exactly before the typed comparison runs.
			if (obj.GetType() != GetType()) return false;
			return Equals((RdStatementParameterMetadata) obj);
		}
		
		public bool Equals(RdStatementParameterMetadata? other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// The string fields use Equals(object, object), so null matches null and text compares
			// ordinally. The ints and the bool compare with ==.
			return Equals(Name, other.Name) && SqlType == other.SqlType && Equals(TypeName, other.TypeName) && Direction == other.Direction && Precision == other.Precision && Scale == other.Scale && IsNullable == other.IsNullable && IsSigned == other.IsSigned;
		}
		
		public override int GetHashCode()
		{
			unchecked
			{
			    var hash = 0;
			    // A null string adds 0. With Name null and SqlType 4, the first two steps give 0
			    // and then 0 * 31 + 4 = 4. Each later field multiplies the running value by 31
			    // before adding its own hash, and because this is inside unchecked, overflow wraps
			    // instead of throwing.
			    hash = hash * 31 + (Name != null ? Name.GetHashCode() : 0);
			    hash = hash * 31 + SqlType.GetHashCode();
			    hash = hash * 31 + (TypeName != null ? TypeName.GetHashCode() : 0);
			    hash = hash * 31 + Direction.GetHashCode();
			    hash = hash * 31 + Precision.GetHashCode();
			    hash = hash * 31 + Scale.GetHashCode();
			    hash = hash * 31 + IsNullable.GetHashCode();
			    hash = hash * 31 + IsSigned.GetHashCode();
			    return hash;
			}
		}
		#endregion
		
		#region Printable
		
		public void Print(PrettyPrinter printer)
		{
			printer.Println("RdStatementParameterMetadata (");
			using (printer.IndentCookie())
			{
				printer.Print("name = "); Name.PrintEx(printer); printer.Println();
				printer.Print("sqlType = "); SqlType.PrintEx(printer); printer.Println();
				printer.Print("typeName = "); TypeName.PrintEx(printer); printer.Println();
				printer.Print("direction = "); Direction.PrintEx(printer); printer.Println();
				printer.Print("precision = "); Precision.PrintEx(printer); printer.Println();
				printer.Print("scale = "); Scale.PrintEx(printer); printer.Println();
				printer.Print("isNullable = "); IsNullable.PrintEx(printer); printer.Println();
				printer.Print("isSigned = "); IsSigned.PrintEx(printer); printer.Println();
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
		
		public static CtxReadDelegate<RdStatementParameterMetadata> Read = (ctx, reader) =>
		{
			// Read must mirror Write field for field: strings go through the nullable reader, ints
			// through ReadInt and the flag through ReadBool. A change to either side must be made
			// on the other as well.
			string? name = ReadStringNullable(ctx, reader);
			int sqlType = reader.ReadInt();
			string? typeName = ReadStringNullable(ctx, reader);
			int direction = reader.ReadInt();
			int precision = reader.ReadInt();
			int scale = reader.ReadInt();
			int isNullable = reader.ReadInt();
			bool isSigned = reader.ReadBool();
			RdStatementParameterMetadata _result = new RdStatementParameterMetadata(name, sqlType, typeName, direction, precision, scale, isNullable, isSigned);
			return _result;
		};
		
		/// <summary>
		/// This wraps the plain string reader so that a null written by WriteStringNullable comes
		/// back as null.
		/// </summary>
		public static CtxReadDelegate<string?> ReadStringNullable = JetBrains.Rd.Impl.Serializers.ReadString.NullableClass();
		
		public static CtxWriteDelegate<RdStatementParameterMetadata> Write = (ctx, writer, value) =>
		{
			WriteStringNullable(ctx, writer, value.Name);
			writer.Write(value.SqlType);
			WriteStringNullable(ctx, writer, value.TypeName);
			writer.Write(value.Direction);
			writer.Write(value.Precision);
			writer.Write(value.Scale);
			writer.Write(value.IsNullable);
			writer.Write(value.IsSigned);
		};
		public static CtxWriteDelegate<string?> WriteStringNullable = JetBrains.Rd.Impl.Serializers.WriteString.NullableClass();
		#endregion
	}
}
