/*
 * Carries the cursor settings and size of a newly opened result set across an Rd connection, along
 * with the Id inherited from RdEntityCreated. All nine values are ints, stored as passed with no
 * range check. Equality, hashing and printing include Id along with the eight local values, so two
 * states that differ only in Id are distinct. Read and Write lay the ints out in a fixed order
 * with Id last, matching the constructor's parameter order.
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
	/// <p>The settings and size of a result set just opened.</p>
	/// </summary>
	public sealed class RdResultSetInitialState : RdEntityCreated, IEquatable<RdResultSetInitialState>
	{
		/// <summary>
		/// The settings are kept as raw int codes. This class neither interprets nor validates
		/// them, so their meaning rests with the code that fills and reads them.
		/// </summary>
		public int FetchSize { get; }
		public int FetchDirection { get; }
		public int Type { get; }
		public int UnderlyingCursorType { get; }
		public int Concurrency { get; }
		public int Holdability { get; }
		/// <summary>
		/// Both counts are taken as given. Nothing here rejects a negative value.
		/// </summary>
		public int ColumnsCount { get; }
		public int RowsCount { get; }
		/// <summary>
		/// id goes to the base constructor, which exposes it as Id. The other eight values are set
		/// here.
		/// </summary>
		public RdResultSetInitialState(int fetchSize, int fetchDirection, int type, int underlyingCursorType, int concurrency, int holdability, int columnsCount, int rowsCount, int id) : base(id)
		{
			FetchSize = fetchSize;
			FetchDirection = fetchDirection;
			Type = type;
			UnderlyingCursorType = underlyingCursorType;
			Concurrency = concurrency;
			Holdability = holdability;
			ColumnsCount = columnsCount;
			RowsCount = rowsCount;
		}
		
		#region Primary constructor
		
		/// <summary>
		/// The out parameters follow the constructor order with id last, so var (fetchSize, …, id)
		/// = state can be fed straight back into the constructor.
		/// </summary>
		public void Deconstruct(out int fetchSize, out int fetchDirection, out int type, out int underlyingCursorType, out int concurrency, out int holdability, out int columnsCount, out int rowsCount, out int id)
		{
			fetchSize = FetchSize;
			fetchDirection = FetchDirection;
			type = Type;
			underlyingCursorType = UnderlyingCursorType;
			concurrency = Concurrency;
			holdability = Holdability;
			columnsCount = ColumnsCount;
			rowsCount = RowsCount;
			id = Id;
		}
		#endregion
		
		#region Equality
		
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((RdResultSetInitialState) obj);
		}
		
		public bool Equals(RdResultSetInitialState? other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// All nine ints must match, Id included.
			return FetchSize == other.FetchSize && FetchDirection == other.FetchDirection && Type == other.Type && UnderlyingCursorType == other.UnderlyingCursorType && Concurrency == other.Concurrency && Holdability == other.Holdability && ColumnsCount == other.ColumnsCount && RowsCount == other.RowsCount && Id == other.Id;
		}
		
		public override int GetHashCode()
		{
			unchecked
			{
			    // Folds nine ints by multiplying by 31 and adding the next, and an int's hash is
			    // its own value. With every field 0 except Id = 7 the result is 7. With FetchSize
			    // = 1 and everything else 0 the result is 31^8, wrapped by unchecked.
			    var hash = 0;
			    hash = hash * 31 + FetchSize.GetHashCode();
			    hash = hash * 31 + FetchDirection.GetHashCode();
			    hash = hash * 31 + Type.GetHashCode();
			    hash = hash * 31 + UnderlyingCursorType.GetHashCode();
			    hash = hash * 31 + Concurrency.GetHashCode();
			    hash = hash * 31 + Holdability.GetHashCode();
			    hash = hash * 31 + ColumnsCount.GetHashCode();
			    hash = hash * 31 + RowsCount.GetHashCode();
			    hash = hash * 31 + Id.GetHashCode();
			    return hash;
			}
		}
		#endregion
		
		#region Printable
		
		public override void Print(PrettyPrinter printer)
		{
			printer.Println("RdResultSetInitialState (");
			using (printer.IndentCookie())
			{
				printer.Print("fetchSize = "); FetchSize.PrintEx(printer); printer.Println();
				printer.Print("fetchDirection = "); FetchDirection.PrintEx(printer); printer.Println();
				printer.Print("type = "); Type.PrintEx(printer); printer.Println();
				printer.Print("underlyingCursorType = "); UnderlyingCursorType.PrintEx(printer); printer.Println();
				printer.Print("concurrency = "); Concurrency.PrintEx(printer); printer.Println();
				printer.Print("holdability = "); Holdability.PrintEx(printer); printer.Println();
				printer.Print("columnsCount = "); ColumnsCount.PrintEx(printer); printer.Println();
				printer.Print("rowsCount = "); RowsCount.PrintEx(printer); printer.Println();
				printer.Print("id = "); Id.PrintEx(printer); printer.Println();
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
		/// Reads nine raw ints in the order Write emits them, with Id last. There are no tags, so a
		/// reordered field on either side silently swaps values instead of failing.
		/// </summary>
		public static new CtxReadDelegate<RdResultSetInitialState> Read = (ctx, reader) =>
		{
			int fetchSize = reader.ReadInt();
			int fetchDirection = reader.ReadInt();
			int type = reader.ReadInt();
			int underlyingCursorType = reader.ReadInt();
			int concurrency = reader.ReadInt();
			int holdability = reader.ReadInt();
			int columnsCount = reader.ReadInt();
			int rowsCount = reader.ReadInt();
			int id = reader.ReadInt();
			RdResultSetInitialState _result = new RdResultSetInitialState(fetchSize, fetchDirection, type, underlyingCursorType, concurrency, holdability, columnsCount, rowsCount, id);
			return _result;
		};
		
		/// <summary>
		/// Id is written after the eight local values. Moving it would make Read on the other peer
		/// assign it to the wrong field.
		/// </summary>
		public static new CtxWriteDelegate<RdResultSetInitialState> Write = (ctx, writer, value) =>
		{
			writer.Write(value.FetchSize);
			writer.Write(value.FetchDirection);
			writer.Write(value.Type);
			writer.Write(value.UnderlyingCursorType);
			writer.Write(value.Concurrency);
			writer.Write(value.Holdability);
			writer.Write(value.ColumnsCount);
			writer.Write(value.RowsCount);
			writer.Write(value.Id);
		};
		#endregion
	}
}
