/*
 * Wraps an RdResultSetInitialState as one kind of RdExecutionResult, so that an execution
 * producing a result set can be reported through the base type. It adds no data of its own.
 * Equality, hashing, printing and serialization all defer to the wrapped state.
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
	/// <p>A result set.</p>
	/// </summary>
	public sealed class RdResultSetExecutionResult : RdExecutionResult, IEquatable<RdResultSetExecutionResult>
	{
		public RdResultSetInitialState ResultSet { get; }
		public RdResultSetExecutionResult(RdResultSetInitialState resultSet) : base()
		{
			// Rejecting null here means ResultSet is never null afterwards. GetHashCode, Print and
			// Write all use it without a check.
			if (resultSet == null) throw new ArgumentNullException("resultSet");
			ResultSet = resultSet;
		}
		
		#region Primary constructor
		
		public void Deconstruct(out RdResultSetInitialState resultSet)
		{
			resultSet = ResultSet;
		}
		#endregion
		
		#region Equality
		
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// Comparing exact runtime types keeps an instance of this class from ever equalling a
			// different RdExecutionResult subtype.
			if (obj.GetType() != GetType()) return false;
			return Equals((RdResultSetExecutionResult) obj);
		}
		
		public bool Equals(RdResultSetExecutionResult? other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			return Equals(ResultSet, other.ResultSet);
		}
		
		public override int GetHashCode()
		{
			unchecked
			{
			    var hash = 0;
			    // Starting from 0, 0 * 31 + h leaves h, so this hash equals the wrapped state's
			    // own hash.
			    hash = hash * 31 + ResultSet.GetHashCode();
			    return hash;
			}
		}
		#endregion
		
		#region Printable
		
		public override void Print(PrettyPrinter printer)
		{
			printer.Println("RdResultSetExecutionResult (");
			using (printer.IndentCookie())
			{
				printer.Print("resultSet = "); ResultSet.PrintEx(printer); printer.Println();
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
		/// new hides the base class's Read and Write statics. The wire form is exactly the wrapped
		/// state's bytes with nothing added, so it must stay in step with
		/// RdResultSetInitialState.Read and Write.
		/// </summary>
		public static new CtxReadDelegate<RdResultSetExecutionResult> Read = (ctx, reader) =>
		{
			RdResultSetInitialState resultSet = RdResultSetInitialState.Read(ctx, reader);
			RdResultSetExecutionResult _result = new RdResultSetExecutionResult(resultSet);
			return _result;
		};
		
		public static new CtxWriteDelegate<RdResultSetExecutionResult> Write = (ctx, writer, value) =>
		{
			RdResultSetInitialState.Write(ctx, writer, value.ResultSet);
		};
		#endregion
	}
}
