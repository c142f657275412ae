/*
 * Sets up the top-level protocol node for the SqlProjWorkerToFrontend model. The public
 * constructor gives it an id derived from the root id and its name, then binds it to the protocol
 * for the given lifetime. Register points the base class at a method that registers serializers
 * for this root and for SqlProjWorkerToFrontendModel.
 */
using System;
using JetBrains.Collections;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Util;
using JetBrains.Serialization;
using JetBrains.Threading;

// MelbeTra disable RedundantExtendsListEntry
// MelbeTra disable RedundantUsingDirective
#pragma warning disable CS1591

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
	/// <summary>
	/// <p>Root of model SqlProjWorkerToFrontend.</p>
	/// </summary>
	public class WorkerToIdeaRoot : RdExtBase
	{
		private WorkerToIdeaRoot()
		{
		}
		
		
		protected override long SerializationHash => -4033911617038593228L;
		

		protected override Action<ISerializers> Register => RegisterDeclaredTypesSerializers;
		
		
		public static void RegisterDeclaredTypesSerializers(ISerializers serializers)
		{
			// The root is registered under its own type before the model's serializers are
			// registered.
			serializers.RegisterToplevelOnce(typeof(WorkerToIdeaRoot), RegisterDeclaredTypesSerializers);
			
			serializers.RegisterToplevelOnce(typeof(SqlProjWorkerToFrontendModel), SqlProjWorkerToFrontendModel.RegisterDeclaredTypesSerializers);
		}
		
		
		public WorkerToIdeaRoot(Lifetime lifetime, IProtocol protocol) : this()
		{
			// The id is assigned before binding, and both steps use the same name.
			this.Identify(protocol.Identities, RdId.Root.Mix("WorkerToIdeaRoot"));
			BindTopLevel(lifetime, protocol, "WorkerToIdeaRoot");
		}
		
		
		public override void Print(PrettyPrinter printer)
		{
			printer.Println("WorkerToIdeaRoot (");
			printer.Print(")");
		}
		
		
		public override string ToString()
		{
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}
	}
}
