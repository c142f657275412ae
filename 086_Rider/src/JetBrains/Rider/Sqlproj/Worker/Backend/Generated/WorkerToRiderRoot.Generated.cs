/*
 * Top-level rd extension for the worker connection. It has no children of its own. It registers
 * serializers for itself and for SqlProjWorkerToBackendModel, and it binds to a protocol under a
 * fixed name.
 */
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Util;
using JetBrains.Rd.Tasks;
using Rider.Sqlproj.Shared;
using Rider.Sqlproj.Shared.Generated;
using System;




namespace JetBrains.Rider.Sqlproj.Worker.Backend.Generated
{
	public class WorkerToRiderRoot : RdExtBase
	{
		#region constants and precomputed

		protected override long SerializationHash => 4075956200608580385L;
		protected override Action<ISerializers> Register => RegisterDeclaredTypesSerializers;

		#endregion

		//constructors
		private WorkerToRiderRoot() : base(){}
		
		public static void RegisterDeclaredTypesSerializers(ISerializers serializers)
		{
			// RegisterToplevelOnce runs each type's registration at most once, so this method's
			// registration of itself cannot recurse.
			serializers.RegisterToplevelOnce(typeof(WorkerToRiderRoot), RegisterDeclaredTypesSerializers);
			serializers.RegisterToplevelOnce(typeof(SqlProjWorkerToBackendModel), SqlProjWorkerToBackendModel.RegisterDeclaredTypesSerializers);
		}

		public WorkerToRiderRoot(Lifetime lifetime, IProtocol protocol) : this()
		{
			// Derives the root's id from RdId.Root mixed with the fixed name before binding, so
			// the other side can derive the same id from the same name.
			Identify(protocol.Identities, RdId.Root.Mix("WorkerToRiderRoot"));
			this.BindTopLevel(lifetime, protocol, "WorkerToRiderRoot");
		}

		//pretty print
		public override void Print(PrettyPrinter printer)
		{
			printer.Println("WorkerToRiderRoot (");
			// The root has no children, so it prints only the empty parentheses.
			printer.Print(")");
		}

		// override ToString()
		public override string ToString()
		{
			var printer = new SingleLinePrettyPrinter();
			this.Print(printer);
			return printer.ToString();
		}
	}
}
