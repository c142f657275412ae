/*
 * Serves as the abstract base for errors sent over the Rd protocol, RdDbmsError being one subtype.
 * Read and Write hand off to Polymorphic<RdError>, so the concrete subtype travels with each
 * value, and every subtype supplies its own Print.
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
	/// <p>An error reported to the frontend.</p>
	/// </summary>
	public abstract class RdError : IPrintable
	{
		protected RdError()
		{
		}
		
		#region Serializer
		
		public static CtxReadDelegate<RdError> Read = Polymorphic<RdError>.Read;
		
		public static CtxWriteDelegate<RdError> Write = Polymorphic<RdError>.Write;
		#endregion
		
		public abstract void Print(PrettyPrinter printer);
	}
}
