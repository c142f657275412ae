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
	/// <p>The state an entity is created with; the id is its key in the model's map.</p>
	/// </summary>
	public abstract class RdEntityCreated : IPrintable
	{
		public int Id { get; }
		protected RdEntityCreated(int id)
		{
			Id = id;
		}
		
		#region Serializer
		
		public static CtxReadDelegate<RdEntityCreated> Read = Polymorphic<RdEntityCreated>.Read;
		
		public static CtxWriteDelegate<RdEntityCreated> Write = Polymorphic<RdEntityCreated>.Write;
		#endregion
		
		public abstract void Print(PrettyPrinter printer);
	}
}
