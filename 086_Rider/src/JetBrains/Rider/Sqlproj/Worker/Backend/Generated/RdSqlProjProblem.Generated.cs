/*
 * Abstract base for the problem types, holding the message text, an optional numeric error code
 * and a severity, all set once by the protected constructor. Its static Read and Write handle any
 * subtype through the library's polymorphic serializers.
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
	public abstract class RdSqlProjProblem
	{
		
		[JetBrains.Annotations.NotNullAttribute] 		
		public String Text
		{
			get;
			private set;
		}
		
		[JetBrains.Annotations.CanBeNullAttribute] 		
		public Int32? ErrorCode
		{
			get;
			private set;
		}
		
		public RdSqlProjDocumentProblemSeverity Severity
		{
			get;
			private set;
		}
		
		protected RdSqlProjProblem([JetBrains.Annotations.NotNullAttribute] String text, [JetBrains.Annotations.CanBeNullAttribute] Int32? errorCode, RdSqlProjDocumentProblemSeverity severity)
		{
			// Text is the only field checked; a null throws before any property is set.
			if (text == null) throw new System.ArgumentNullException("text");
			
			Text = text;
			ErrorCode = errorCode;
			Severity = severity;
		}
		
		/// <summary>
		/// RdSqlProjProblem_Unknown.Read is handed to ReadAbstract as the fallback for a subtype
		/// the receiving side has no other reader for.
		/// </summary>
		public static CtxReadDelegate<RdSqlProjProblem> Read = Polymorphic<RdSqlProjProblem>.ReadAbstract((CtxReadDelegate<RdSqlProjProblem>) RdSqlProjProblem_Unknown.Read);
		public static CtxWriteDelegate<RdSqlProjProblem> Write = Polymorphic<RdSqlProjProblem>.Write;
	}
}
