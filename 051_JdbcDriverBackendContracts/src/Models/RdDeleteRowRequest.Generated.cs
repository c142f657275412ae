/*
 * Describes a request to delete one row, picked only by an int position, as an immutable value
 * that can cross the Rd protocol. Read and Write carry just that single int, equality and hashing
 * depend on it alone, and Print supplies the text that ToString returns on one line.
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
	/// <p>Deletes the row at the position.</p>
	/// </summary>
	public sealed class RdDeleteRowRequest : IPrintable, IEquatable<RdDeleteRowRequest>
	{
		public int Position { get; }
		/// <summary>
		/// Any int is accepted here, including negative values; no range is checked.
		/// </summary>
		public RdDeleteRowRequest(int position)
		{
			Position = position;
		}
		
		#region Primary constructor
		
		public void Deconstruct(out int position)
		{
			position = Position;
		}
		#endregion
		
		#region Equality
		
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((RdDeleteRowRequest) obj);
		}
		
		public bool Equals(RdDeleteRowRequest? other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// Two requests are equal exactly when their positions match, whatever instance they
			// are.
			return Position == other.Position;
		}
		
		public override int GetHashCode()
		{
			unchecked
			{
			    // With one field the result is 0 * 31 plus the int's own hash, which is the int
			    // itself, so position 7 hashes to 7.
			    var hash = 0;
			    hash = hash * 31 + Position.GetHashCode();
			    return hash;
			}
		}
		#endregion
		
		#region Printable
		
		public void Print(PrettyPrinter printer)
		{
			printer.Println("RdDeleteRowRequest (");
			using (printer.IndentCookie())
			{
				printer.Print("position = "); Position.PrintEx(printer); printer.Println();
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
		
		public static CtxReadDelegate<RdDeleteRowRequest> Read = (ctx, reader) =>
		{
			// Consumes exactly one int from the stream, the same single int that Write puts there.
			int position = reader.ReadInt();
			RdDeleteRowRequest _result = new RdDeleteRowRequest(position);
			return _result;
		};
		
		public static CtxWriteDelegate<RdDeleteRowRequest> Write = (ctx, writer, value) =>
		{
			writer.Write(value.Position);
		};
		#endregion
	}
}
