/*
 * Abstract base for the outcome of applying changes, with no fields of its own; its static Read
 * and Write serialize any concrete outcome polymorphically, and reading falls back to
 * RdSqlProjectApplyChangesResult_Unknown.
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
	public abstract class RdSqlProjectApplyChangesResult
	{
		protected RdSqlProjectApplyChangesResult()
		{
		}
		/// <summary>
		/// The _Unknown reader is the fallback handed to ReadAbstract.
		/// </summary>
		public static CtxReadDelegate<RdSqlProjectApplyChangesResult> Read = Polymorphic<RdSqlProjectApplyChangesResult>.ReadAbstract((CtxReadDelegate<RdSqlProjectApplyChangesResult>) RdSqlProjectApplyChangesResult_Unknown.Read);
		public static CtxWriteDelegate<RdSqlProjectApplyChangesResult> Write = Polymorphic<RdSqlProjectApplyChangesResult>.Write;
	}
}
