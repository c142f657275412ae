/*
 * Defines the rd extension shared with the other side of the protocol for SQL database projects: a
 * flag to start a worker, the worker connection, int-keyed sessions for adding database
 * references, project options, and two calls that edit or add a variable. The private constructor
 * takes the six child objects and rejects nulls. It tunes two of them and registers each under a
 * fixed name so the rd base can identify and bind them. The internal constructor supplies each
 * child with its serializers, and the Solution extension method creates the model under a fixed
 * key.
 */
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Serialization;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Util;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using System;
using System.Collections.Generic;




namespace JetBrains.Rider.Model
{
	public class IdeaToRiderModel : RdExtBase
	{
		#region constants and precomputed

		/// <summary>
		/// Fixed hash of the model's declared shape that the extension base reports for comparison
		/// with the other side; it has to change together with the children and their serializers.
		/// </summary>
		protected override long SerializationHash => 6967564412869680773L;
		/// <summary>
		/// Gives the base the registration method below, so the polymorphic types it lists are
		/// registered through this extension.
		/// </summary>
		protected override Action<ISerializers> Register => RegisterDeclaredTypesSerializers;

		#endregion

		#region fields
		
		[NotNull] private readonly RdProperty<bool> _StartWorker;
		
		/// <summary>
		/// Holds null until a connection is known; ValueCanBeNull in the constructor and the
		/// nullable delegates at the end of the class let null travel on the wire.
		/// </summary>
		[NotNull] private readonly RdProperty<RdSqlProjWorkerConnection> _WorkerConnection;
		
		/// <summary>
		/// Sessions keyed by an int; each value is read and written with
		/// RdAddDatabaseReferenceSession's own serializers.
		/// </summary>
		[NotNull] private readonly RdMap<int, RdAddDatabaseReferenceSession> _AddDatabaseReferenceSessions;
		
		[NotNull] private readonly RdProperty<RdSqlProjOptions> _Options;
		
		/// <summary>
		/// Both calls reply with Unit, so the reply carries no data and only signals completion or
		/// failure.
		/// </summary>
		[NotNull] private readonly RdCall<RdEditVariable, Unit> _EditVariable;
		
		[NotNull] private readonly RdCall<RdAddVariable, Unit> _AddVariable;
		#endregion

		#region properties
		[NotNull]
		public IViewableProperty<bool> StartWorker => _StartWorker;
		
		/// <summary>
		/// Exposed as read-only, so callers of this property can observe the connection but cannot
		/// set it through it.
		/// </summary>
		[NotNull]
		public IReadonlyProperty<RdSqlProjWorkerConnection> WorkerConnection => _WorkerConnection;
		
		[NotNull]
		public IViewableMap<int, RdAddDatabaseReferenceSession> AddDatabaseReferenceSessions => _AddDatabaseReferenceSessions;
		
		[NotNull]
		public IViewableProperty<RdSqlProjOptions> Options => _Options;
		
		/// <summary>
		/// Typed as an endpoint, so code on this side handles incoming edit requests by setting a
		/// handler rather than starting them.
		/// </summary>
		[NotNull]
		public IRdEndpoint<RdEditVariable, Unit> EditVariable => _EditVariable;
		
		[NotNull]
		public IRdEndpoint<RdAddVariable, Unit> AddVariable => _AddVariable;
		#endregion

		#region constructors

		private IdeaToRiderModel([NotNull] RdProperty<bool> startWorker, [NotNull] RdProperty<RdSqlProjWorkerConnection> workerConnection, [NotNull] RdMap<int, RdAddDatabaseReferenceSession> addDatabaseReferenceSessions, [NotNull] RdProperty<RdSqlProjOptions> options, [NotNull] RdCall<RdEditVariable, Unit> editVariable, [NotNull] RdCall<RdAddVariable, Unit> addVariable) : base()
		{
			// A null child throws ArgumentNullException naming the parameter, before any child is
			// configured or added to BindableChildren.
			_StartWorker = startWorker ?? throw new ArgumentNullException("startWorker");
			_WorkerConnection = workerConnection ?? throw new ArgumentNullException("workerConnection");
			_AddDatabaseReferenceSessions = addDatabaseReferenceSessions ?? throw new ArgumentNullException("addDatabaseReferenceSessions");
			_Options = options ?? throw new ArgumentNullException("options");
			_EditVariable = editVariable ?? throw new ArgumentNullException("editVariable");
			_AddVariable = addVariable ?? throw new ArgumentNullException("addVariable");
			
			_StartWorker.OptimizeNested = true;
			// Only with this flag may the property hold null, which matches the nullable read and
			// write delegates it was built with.
			_WorkerConnection.ValueCanBeNull = true;
			
			// The string keys name each child when the model is identified and bound, so they must
			// match the names the other side uses.
			BindableChildren.Add(new KeyValuePair<string, object>("startWorker", _StartWorker));
			BindableChildren.Add(new KeyValuePair<string, object>("workerConnection", _WorkerConnection));
			BindableChildren.Add(new KeyValuePair<string, object>("addDatabaseReferenceSessions", _AddDatabaseReferenceSessions));
			BindableChildren.Add(new KeyValuePair<string, object>("options", _Options));
			BindableChildren.Add(new KeyValuePair<string, object>("editVariable", _EditVariable));
			BindableChildren.Add(new KeyValuePair<string, object>("addVariable", _AddVariable));
		}
		/// <summary>
		/// Builds each child with the serializers for its value type: the built-in bool and int
		/// readers, the nullable connection delegates declared below, and each payload type's Read
		/// and Write pair, with void serializers for the call replies.
		/// </summary>
		internal IdeaToRiderModel() : this(new RdProperty<bool>(Serializers.ReadBool, Serializers.WriteBool), new RdProperty<RdSqlProjWorkerConnection>(ReadRdSqlProjWorkerConnectionNullable, WriteRdSqlProjWorkerConnectionNullable), new RdMap<int, RdAddDatabaseReferenceSession>(Serializers.ReadInt, Serializers.WriteInt, RdAddDatabaseReferenceSession.Read, RdAddDatabaseReferenceSession.Write), new RdProperty<RdSqlProjOptions>(RdSqlProjOptions.Read, RdSqlProjOptions.Write), new RdCall<RdEditVariable, Unit>(RdEditVariable.Read, RdEditVariable.Write, Serializers.ReadVoid, Serializers.WriteVoid), new RdCall<RdAddVariable, Unit>(RdAddVariable.Read, RdAddVariable.Write, Serializers.ReadVoid, Serializers.WriteVoid))
		{
		}
		#endregion
		
		/// <summary>
		/// Registers each concrete reference and location type, including the _Unknown fallbacks,
		/// so polymorphic Read and Write can map values to and from type ids. IdeRoot's
		/// registration is then pulled in through RegisterToplevelOnce, which runs it at most once
		/// per serializers instance.
		/// </summary>
		public static void RegisterDeclaredTypesSerializers(ISerializers serializers)
		{
			serializers.Register<RdSameDatabaseSameServerReferenceLocation>(RdSameDatabaseSameServerReferenceLocation.Read, RdSameDatabaseSameServerReferenceLocation.Write);
			serializers.Register<RdDifferentDatabaseSameServerReferenceLocation>(RdDifferentDatabaseSameServerReferenceLocation.Read, RdDifferentDatabaseSameServerReferenceLocation.Write);
			serializers.Register<RdDifferentDatabaseDifferentServerReferenceLocation>(RdDifferentDatabaseDifferentServerReferenceLocation.Read, RdDifferentDatabaseDifferentServerReferenceLocation.Write);
			serializers.Register<RdAddDacpacReference>(RdAddDacpacReference.Read, RdAddDacpacReference.Write);
			serializers.Register<RdAddSystemDatabaseReference>(RdAddSystemDatabaseReference.Read, RdAddSystemDatabaseReference.Write);
			serializers.Register<RdAddDatabaseProjectReference>(RdAddDatabaseProjectReference.Read, RdAddDatabaseProjectReference.Write);
			serializers.Register<RdAddNugetPackageReference>(RdAddNugetPackageReference.Read, RdAddNugetPackageReference.Write);
			serializers.Register<RdAddDatabaseReference_Unknown>(RdAddDatabaseReference_Unknown.Read, RdAddDatabaseReference_Unknown.Write);
			serializers.Register<RdDatabaseReferenceLocation_Unknown>(RdDatabaseReferenceLocation_Unknown.Read, RdDatabaseReferenceLocation_Unknown.Write);
			serializers.RegisterToplevelOnce(typeof(IdeRoot), IdeRoot.RegisterDeclaredTypesSerializers);
		}
		
		/// <summary>
		/// Prints every child under an indent, inside "IdeaToRiderModel ( ... )", in the same order
		/// the children were registered.
		/// </summary>
		public override void Print(PrettyPrinter printer)
		{
			printer.Println("IdeaToRiderModel (");
			using (printer.IndentCookie())
			{
				printer.Print("startWorker = "); _StartWorker.PrintEx(printer); printer.Println();
				printer.Print("workerConnection = "); _WorkerConnection.PrintEx(printer); printer.Println();
				printer.Print("addDatabaseReferenceSessions = "); _AddDatabaseReferenceSessions.PrintEx(printer); printer.Println();
				printer.Print("options = "); _Options.PrintEx(printer); printer.Println();
				printer.Print("editVariable = "); _EditVariable.PrintEx(printer); printer.Println();
				printer.Print("addVariable = "); _AddVariable.PrintEx(printer); printer.Println();
			}
			printer.Print(")");
		}
		public override string ToString()
		{
			// Reuses Print with a single-line printer, so ToString gives a compact one-line form
			// of the same output.
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}
		

		/// <summary>
		/// Wraps the plain connection serializers so that a null value can be written and read
		/// back; these static fields are set before any instance is built, so the internal
		/// constructor can use them.
		/// </summary>
		public static CtxReadDelegate<RdSqlProjWorkerConnection> ReadRdSqlProjWorkerConnectionNullable = SerializersEx.NullableClass(RdSqlProjWorkerConnection.Read);
		public static CtxWriteDelegate<RdSqlProjWorkerConnection> WriteRdSqlProjWorkerConnectionNullable = SerializersEx.NullableClass(RdSqlProjWorkerConnection.Write);
	}
	#region extensions for Solution
	
	public static class SolutionIdeaToRiderModelEx
	{
		/// <summary>
		/// Returns the model stored on the solution under "ideaToRiderModel" and calls the internal
		/// constructor only when that key has no extension yet, so repeated calls share one
		/// instance.
		/// </summary>
		public static IdeaToRiderModel GetIdeaToRiderModel(this Solution solution)
		{
			return solution.GetOrCreateExtension("ideaToRiderModel", () => new IdeaToRiderModel());
		}
	}
	#endregion
}
