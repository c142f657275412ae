/*
 * Failed outcome of applying changes, carrying a non-null reason string as one concrete
 * RdSqlProjectApplyChangesResult. Equality and hashing go by the reason alone, and Read and Write
 * move just that one string.
 */
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Util;
using JetBrains.Rd.Text;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Serialization;
using JetBrains.Serialization;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Rider.Sqlproj.Worker.Backend.Generated;
using JetBrains.Lifetimes;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.dataStructures;
using JetBrains.Util.Util;
using System;

#pragma warning disable CS0169, CS8618

namespace JetBrains.Rider.Sqlproj.Worker.Backend.Generated
{
	public sealed class RdSqlProjectApplyChangesFailed : RdSqlProjectApplyChangesResult
	{
		
		[JetBrains.Annotations.NotNullAttribute] 		
		public String Reason
		{
			get;
			private set;
		}
		public RdSqlProjectApplyChangesFailed([JetBrains.Annotations.NotNullAttribute] String reason)
		{
			// Only null is rejected; an empty reason is accepted.
			if (reason == null) throw new System.ArgumentNullException("reason");
			
			Reason = reason;
		}
		
		
		
		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((RdSqlProjectApplyChangesFailed)obj);
		}
		
		public bool Equals(RdSqlProjectApplyChangesFailed other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			
			// Ordinal comparison, so reasons differing only in case are unequal.
			return Reason == other.Reason;
		}
		
		[System.Diagnostics.Contracts.Pure]
		public override int GetHashCode()
		{
			unchecked
			{
				// With one field the hash is just the reason's string hash, since 0 * 31 + h
				// equals h.
				var hash = 0;
				hash = hash * 31 + Reason.GetHashCode();
				return hash;
			}
		}
		public void Print(PrettyPrinter printer)
		{
			printer.Println("RdSqlProjectApplyChangesFailed (");
			using (printer.IndentCookie()) 
			{
				printer.Print("reason = "); Reason.PrintEx(printer); printer.Println();
			}
			printer.Print(")");
		}
		
		
		
		public override string ToString()
		{
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}
		
		/// <summary>
		/// Hides the base polymorphic Read and builds the object from a single string, matching
		/// Write below.
		/// </summary>
		public new static CtxReadDelegate<RdSqlProjectApplyChangesFailed> Read = (ctx, reader) =>
		{
			var reason = reader.ReadString();
			return new RdSqlProjectApplyChangesFailed(reason);
		};
		
		
		
		/// <summary>
		/// Writes only the reason; value must not be null because Reason is read directly.
		/// </summary>
		public new static CtxWriteDelegate<RdSqlProjectApplyChangesFailed> Write = (ctx, writer, value) =>
		{
			writer.Write(value.Reason);
		};
	}
}
