/*
 * Abstract bindable base for a project object, identified by the path of its project file, which
 * the protected constructor requires and only the constructor sets. Subtypes travel over the wire
 * through the polymorphic Read and Write below.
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
	public abstract class RdSqlProject : RdBindableBase
	{
		
		[JetBrains.Annotations.NotNullAttribute] 		
		public String ProjectFilePath
		{
			get;
			private set;
		}
		
		protected RdSqlProject([JetBrains.Annotations.NotNullAttribute] String projectFilePath)
		{
			// A null path throws before the property is set, so ProjectFilePath is never null
			// after construction.
			if (projectFilePath == null) throw new System.ArgumentNullException("projectFilePath");
			
			ProjectFilePath = projectFilePath;
		}
		/// <summary>
		/// RdSqlProject_Unknown.Read is passed as the fallback for subtypes that have no other
		/// reader.
		/// </summary>
		public static CtxReadDelegate<RdSqlProject> Read = Polymorphic<RdSqlProject>.ReadAbstract((CtxReadDelegate<RdSqlProject>) RdSqlProject_Unknown.Read);
		public static CtxWriteDelegate<RdSqlProject> Write = Polymorphic<RdSqlProject>.Write;
	}
}
