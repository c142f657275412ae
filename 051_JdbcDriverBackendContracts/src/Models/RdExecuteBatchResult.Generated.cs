/*
 * Serves as the abstract base for what executing a batch returns, with RdExecuteBatchSuccess and
 * RdExecuteBatchFailure as subtypes. Read and Write go through Polymorphic<RdExecuteBatchResult>,
 * so a receiver gets back the concrete kind that was sent and can tell success from failure by its
 * type.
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
	/// <p>What executing a batch gave.</p>
	/// </summary>
	public abstract class RdExecuteBatchResult : IPrintable
	{
		protected RdExecuteBatchResult()
		{
		}
		
		#region Serializer
		
		public static CtxReadDelegate<RdExecuteBatchResult> Read = Polymorphic<RdExecuteBatchResult>.Read;
		
		public static CtxWriteDelegate<RdExecuteBatchResult> Write = Polymorphic<RdExecuteBatchResult>.Write;
		#endregion
		
		public abstract void Print(PrettyPrinter printer);
	}
}
