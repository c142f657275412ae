/*
 * Fieldless outcome whose reader the base class passes as its polymorphic fallback. Having no
 * state, every instance equals every other, hashes to 0, prints as an empty block, and reads and
 * writes no body data.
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

#pragma warning disable CS0169, CS8618

namespace JetBrains.Rider.Sqlproj.Worker.Backend.Generated
{
	public sealed class RdSqlProjectApplyChangesResult_Unknown : RdSqlProjectApplyChangesResult
	{
		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((RdSqlProjectApplyChangesResult_Unknown)obj);
		}
		
		public bool Equals(RdSqlProjectApplyChangesResult_Unknown other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			
			// Nothing to compare, so any two instances are equal once null and type are ruled out.
			return true;
		}
		
		[System.Diagnostics.Contracts.Pure]
		public override int GetHashCode()
		{
			unchecked
			{
				var hash = 0;
				return hash;
			}
		}
		public void Print(PrettyPrinter printer)
		{
			printer.Println("RdSqlProjectApplyChangesResult_Unknown (");
			printer.Print(")");
		}
		
		
		
		public override string ToString()
		{
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}
		
		public RdSqlProjectApplyChangesResult_Unknown()
		{
		}
		
		/// <summary>
		/// Reads nothing and returns a fresh instance, matching Write, which writes nothing.
		/// </summary>
		public new static CtxReadDelegate<RdSqlProjectApplyChangesResult_Unknown> Read = (ctx, reader) =>
		{
			return new RdSqlProjectApplyChangesResult_Unknown();
		};
		
		
		
		public new static CtxWriteDelegate<RdSqlProjectApplyChangesResult_Unknown> Write = (ctx, writer, value) =>
		{
		};
	}
}
