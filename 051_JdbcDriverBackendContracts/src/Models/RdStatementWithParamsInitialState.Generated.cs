/*
 * Holds the starting settings of a statement that has parameters: the statement text, seven int
 * settings (type, concurrency, holdability, maximum field size, maximum rows, fetch size and
 * direction, query timeout) and the entity id handed to the RdEntityCreated base. It is immutable,
 * and it compares, hashes, prints and serializes all ten values in one fixed order. The text must
 * not be null: the constructor enforces this, and GetHashCode and Write rely on it.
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
	/// <p>The SQL and settings a statement with parameters is created with.</p>
	/// </summary>
	public sealed class RdStatementWithParamsInitialState : RdEntityCreated, IEquatable<RdStatementWithParamsInitialState>
	{
		/// <summary>
		/// ParsedStatement is never null once constructed, which is why Read and Write move it as a
		/// plain, non-nullable string.
		/// </summary>
		public string ParsedStatement { get; }
		public int Type { get; }
		public int Concurrency { get; }
		public int Holdability { get; }
		public int MaxFieldSize { get; }
		public int MaxRows { get; }
		public int FetchSize { get; }
		public int FetchDirection { get; }
		public int QueryTimeout { get; }
		/// <summary>
		/// Only the text is checked. The int settings are stored as given, so zero or negative
		/// values pass through unchanged.
		/// </summary>
		public RdStatementWithParamsInitialState(string parsedStatement, int type, int concurrency, int holdability, int maxFieldSize, int maxRows, int fetchSize, int fetchDirection, int queryTimeout, int id) : base(id)
		{
			// The check runs before any assignment, so no instance ever holds a null statement
			// text.
			if (parsedStatement == null) throw new ArgumentNullException("parsedStatement");
			ParsedStatement = parsedStatement;
			Type = type;
			Concurrency = concurrency;
			Holdability = holdability;
			MaxFieldSize = maxFieldSize;
			MaxRows = maxRows;
			FetchSize = fetchSize;
			FetchDirection = fetchDirection;
			QueryTimeout = queryTimeout;
		}
		
		#region Primary constructor
		
		/// <summary>
		/// Deconstruct yields the values in constructor order, with the id last.
		/// </summary>
		public void Deconstruct(out string parsedStatement, out int type, out int concurrency, out int holdability, out int maxFieldSize, out int maxRows, out int fetchSize, out int fetchDirection, out int queryTimeout, out int id)
		{
			parsedStatement = ParsedStatement;
			type = Type;
			concurrency = Concurrency;
			holdability = Holdability;
			maxFieldSize = MaxFieldSize;
			maxRows = MaxRows;
			fetchSize = FetchSize;
			fetchDirection = FetchDirection;
			queryTimeout = QueryTimeout;
			id = Id;
		}
		#endregion
		
		#region Equality
		
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// The runtime types must match exactly before the typed comparison runs.
			if (obj.GetType() != GetType()) return false;
			return Equals((RdStatementWithParamsInitialState) obj);
		}
		
		public bool Equals(RdStatementWithParamsInitialState? other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// The id is compared too, so two states with identical settings but different ids are
			// unequal.
			return Equals(ParsedStatement, other.ParsedStatement) && Type == other.Type && Concurrency == other.Concurrency && Holdability == other.Holdability && MaxFieldSize == other.MaxFieldSize && MaxRows == other.MaxRows && FetchSize == other.FetchSize && FetchDirection == other.FetchDirection && QueryTimeout == other.QueryTimeout && Id == other.Id;
		}
		
		public override int GetHashCode()
		{
			unchecked
			{
			    var hash = 0;
			    // ParsedStatement.GetHashCode is called without a null test because the
			    // constructor rules out null. The ten values fold in one by one, each step
			    // multiplying by 31, and inside unchecked any overflow wraps.
			    hash = hash * 31 + ParsedStatement.GetHashCode();
			    hash = hash * 31 + Type.GetHashCode();
			    hash = hash * 31 + Concurrency.GetHashCode();
			    hash = hash * 31 + Holdability.GetHashCode();
			    hash = hash * 31 + MaxFieldSize.GetHashCode();
			    hash = hash * 31 + MaxRows.GetHashCode();
			    hash = hash * 31 + FetchSize.GetHashCode();
			    hash = hash * 31 + FetchDirection.GetHashCode();
			    hash = hash * 31 + QueryTimeout.GetHashCode();
			    hash = hash * 31 + Id.GetHashCode();
			    return hash;
			}
		}
		#endregion
		
		#region Printable
		
		public override void Print(PrettyPrinter printer)
		{
			printer.Println("RdStatementWithParamsInitialState (");
			using (printer.IndentCookie())
			{
				// Print lists the fields in constructor order, so the printed text lines up with
				// the Deconstruct order.
				printer.Print("parsedStatement = "); ParsedStatement.PrintEx(printer); printer.Println();
				printer.Print("type = "); Type.PrintEx(printer); printer.Println();
				printer.Print("concurrency = "); Concurrency.PrintEx(printer); printer.Println();
				printer.Print("holdability = "); Holdability.PrintEx(printer); printer.Println();
				printer.Print("maxFieldSize = "); MaxFieldSize.PrintEx(printer); printer.Println();
				printer.Print("maxRows = "); MaxRows.PrintEx(printer); printer.Println();
				printer.Print("fetchSize = "); FetchSize.PrintEx(printer); printer.Println();
				printer.Print("fetchDirection = "); FetchDirection.PrintEx(printer); printer.Println();
				printer.Print("queryTimeout = "); QueryTimeout.PrintEx(printer); printer.Println();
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
		/// The new modifier hides the inherited static Read. A call made through
		/// RdEntityCreated.Read reaches the base member, not this one.
		/// </summary>
		public static new CtxReadDelegate<RdStatementWithParamsInitialState> Read = (ctx, reader) =>
		{
			// The non-null string read matches the plain string write in Write. The nine ints
			// follow in exactly the order Write emits them, with the id last.
			string parsedStatement = reader.ReadString();
			int type = reader.ReadInt();
			int concurrency = reader.ReadInt();
			int holdability = reader.ReadInt();
			int maxFieldSize = reader.ReadInt();
			int maxRows = reader.ReadInt();
			int fetchSize = reader.ReadInt();
			int fetchDirection = reader.ReadInt();
			int queryTimeout = reader.ReadInt();
			int id = reader.ReadInt();
			RdStatementWithParamsInitialState _result = new RdStatementWithParamsInitialState(parsedStatement, type, concurrency, holdability, maxFieldSize, maxRows, fetchSize, fetchDirection, queryTimeout, id);
			return _result;
		};
		
		public static new CtxWriteDelegate<RdStatementWithParamsInitialState> Write = (ctx, writer, value) =>
		{
			// The write order must stay identical to the read order above. Any field moved on one
			// side misreads every field after it.
			writer.Write(value.ParsedStatement);
			writer.Write(value.Type);
			writer.Write(value.Concurrency);
			writer.Write(value.Holdability);
			writer.Write(value.MaxFieldSize);
			writer.Write(value.MaxRows);
			writer.Write(value.FetchSize);
			writer.Write(value.FetchDirection);
			writer.Write(value.QueryTimeout);
			writer.Write(value.Id);
		};
		#endregion
	}
}
