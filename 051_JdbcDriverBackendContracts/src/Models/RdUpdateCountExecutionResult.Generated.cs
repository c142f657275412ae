/*
 * Reports the number of rows a statement changed, as a single immutable int carried as an
 * RdExecutionResult. Equality, hashing, printing and the serializers all use that one value, and
 * on the wire it is just the int.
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
	/// <p>The count of rows changed.</p>
	/// </summary>
	public sealed class RdUpdateCountExecutionResult : RdExecutionResult, IEquatable<RdUpdateCountExecutionResult>
	{
		/// <summary>
		/// Any int is accepted, with no range check, so a negative count is stored as given.
		/// </summary>
		public int UpdateCount { get; }
		public RdUpdateCountExecutionResult(int updateCount) : base()
		{
			UpdateCount = updateCount;
		}
		
		#region Primary constructor
		
		public void Deconstruct(out int updateCount)
		{
			updateCount = UpdateCount;
		}
		#endregion
		
		#region Equality
		
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((RdUpdateCountExecutionResult) obj);
		}
		
		public bool Equals(RdUpdateCountExecutionResult? other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// Once the types match, two results are equal exactly when their counts are equal.
			return UpdateCount == other.UpdateCount;
		}
		
		public override int GetHashCode()
		{
			unchecked
			{
			    var hash = 0;
			    // The hash is 0 * 31 plus the count's hash, and an int's hash is its own value, so
			    // a count of 5 hashes to 5.
			    hash = hash * 31 + UpdateCount.GetHashCode();
			    return hash;
			}
		}
		#endregion
		
		#region Printable
		
		public override void Print(PrettyPrinter printer)
		{
			printer.Println("RdUpdateCountExecutionResult (");
			using (printer.IndentCookie())
			{
				printer.Print("updateCount = "); UpdateCount.PrintEx(printer); printer.Println();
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
		/// The new modifier hides the base type's static Read. This reader consumes exactly one int
		/// and builds the result from it.
		/// </summary>
		public static new CtxReadDelegate<RdUpdateCountExecutionResult> Read = (ctx, reader) =>
		{
			int updateCount = reader.ReadInt();
			RdUpdateCountExecutionResult _result = new RdUpdateCountExecutionResult(updateCount);
			return _result;
		};
		
		public static new CtxWriteDelegate<RdUpdateCountExecutionResult> Write = (ctx, writer, value) =>
		{
			writer.Write(value.UpdateCount);
		};
		#endregion
	}
}
