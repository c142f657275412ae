/*
 * Declares the top-level protocol model that links the SQL project worker with its frontend, and
 * two of the authentication value types it carries. The model's signals, lists, map, call and
 * property are each built in the parameterless constructor with their own read/write delegates.
 * The primary constructor then checks and stores them and registers each one as a bindable child
 * under a string key. The public constructor gives the model an identity derived from the root
 * RdId and binds it to a lifetime and protocol; after that, the children exchange values with the
 * other process. RegisterDeclaredTypesSerializers registers read/write pairs for the polymorphic
 * types that travel through those children, and the authentication classes supply their own
 * delegates and value equality.
 */
#nullable enable

using System;
using System.Collections.Generic;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Util;
using JetBrains.Serialization;
using JetBrains.Core;

// MelbeTra disable RedundantNameQualifier

// MelbeTra disable CheckNamespace
// MelbeTra disable UnusedMember.Global
// MelbeTra disable InconsistentnamingStyle
// MelbeTra disable RedundantOverridenMember 
// MelbeTra disable RedundantUsingDirective 

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
	public class SqlProjWorkerToFrontendModel : RdExtBase
	{
		#region Constants
		
		/// <summary>
		/// Wraps the single-string reader into a reader for a list of strings; it is a static
		/// field, so it is already set when the parameterless constructor hands it to the
		/// trace-categories property.
		/// </summary>
		public static CtxReadDelegate<List<string>> ReadStringList = Serializers.ReadString.List();

		
		/// <summary>
		/// Write-side counterpart of ReadStringList, applying the string writer to each list
		/// element.
		/// </summary>
		public static CtxWriteDelegate<List<string>> WriteStringList = Serializers.WriteString.List();

		
		#endregion
		
		#region Fields
		
		private readonly RdSignal<string> _Error;
		
		private readonly RdSignal<RdSqlProjWorkerStartStatus> _StartStatus;
		
		private readonly RdSignal<bool> _Initialized;
		
		private readonly RdList<RdSchemaCompareSession> _SchemaCompareSessions;
		
		private readonly RdList<RdPublishSession> _PublishSessions;
		
		private readonly RdSignal<RdUpdateProjectFromDatabaseParams> _UpdateProjectFromDatabase;
		
		private readonly RdCall<string, bool> _MakeProjectCrossPlatform;
		
		private readonly RdSignal<RdRefreshFileSystemRequest> _RefreshFileSystem;
		
		private readonly RdList<RdSqlProjWorkerProblem> _Problems;
		
		private readonly RdList<RdSqlProject> _Projects;
		
		private readonly RdMap<Guid, RdOperation> _Operations;
		
		private readonly RdSignal<Guid> _RemoveOperation;
		
		private readonly RdProperty<List<string>> _TraceCategories;
		
		private readonly RdSignal<Unit> _Terminate;
		
		#endregion
		
		#region Properties
		
		/// <summary>
		/// Error, StartStatus, Initialized and RefreshFileSystem are exposed only as methods that
		/// fire their signal, so from this class's public surface they are outgoing messages.
		/// </summary>
		public void Error(string value) => _Error.Fire(value);
		
		public void StartStatus(RdSqlProjWorkerStartStatus value) => _StartStatus.Fire(value);
		
		public void Initialized(bool value) => _Initialized.Fire(value);
		
		public IViewableList<RdSchemaCompareSession> SchemaCompareSessions => _SchemaCompareSessions;
		
		public IViewableList<RdPublishSession> PublishSessions => _PublishSessions;
		
		/// <summary>
		/// Exposed as ISource, so users of this class can only subscribe to updates arriving on
		/// this signal, not fire it through this property.
		/// </summary>
		public ISource<RdUpdateProjectFromDatabaseParams> UpdateProjectFromDatabase => _UpdateProjectFromDatabase;
		
		/// <summary>
		/// Exposed as an endpoint: this side answers calls that carry a string and reply with a
		/// bool, by installing a handler on it.
		/// </summary>
		public IRdEndpoint<string, bool> MakeProjectCrossPlatform => _MakeProjectCrossPlatform;
		
		public void RefreshFileSystem(RdRefreshFileSystemRequest value) => _RefreshFileSystem.Fire(value);
		
		public IViewableList<RdSqlProjWorkerProblem> Problems => _Problems;
		
		public IViewableList<RdSqlProject> Projects => _Projects;
		
		public IViewableMap<Guid, RdOperation> Operations => _Operations;
		
		public ISource<Guid> RemoveOperation => _RemoveOperation;
		
		/// <summary>
		/// Only the read-only view is public, so this class's users observe the trace categories
		/// but cannot set them through it.
		/// </summary>
		public IReadonlyProperty<List<string>> TraceCategories => _TraceCategories;
		
		public ISource<Unit> Terminate => _Terminate;
		
		#endregion
		
		#region Primary ctor
		
		/// <summary>
		/// Every child is required; a null argument throws before any field is stored or any child
		/// is registered.
		/// </summary>
		private SqlProjWorkerToFrontendModel(RdSignal<string> error, RdSignal<RdSqlProjWorkerStartStatus> startStatus, RdSignal<bool> initialized, RdList<RdSchemaCompareSession> schemaCompareSessions, RdList<RdPublishSession> publishSessions, RdSignal<RdUpdateProjectFromDatabaseParams> updateProjectFromDatabase, RdCall<string, bool> makeProjectCrossPlatform, RdSignal<RdRefreshFileSystemRequest> refreshFileSystem, RdList<RdSqlProjWorkerProblem> problems, RdList<RdSqlProject> projects, RdMap<Guid, RdOperation> operations, RdSignal<Guid> removeOperation, RdProperty<List<string>> traceCategories, RdSignal<Unit> terminate)
		{
			if (error == null) throw new ArgumentNullException("error");
			if (startStatus == null) throw new ArgumentNullException("startStatus");
			if (initialized == null) throw new ArgumentNullException("initialized");
			if (schemaCompareSessions == null) throw new ArgumentNullException("schemaCompareSessions");
			if (publishSessions == null) throw new ArgumentNullException("publishSessions");
			if (updateProjectFromDatabase == null) throw new ArgumentNullException("updateProjectFromDatabase");
			if (makeProjectCrossPlatform == null) throw new ArgumentNullException("makeProjectCrossPlatform");
			if (refreshFileSystem == null) throw new ArgumentNullException("refreshFileSystem");
			if (problems == null) throw new ArgumentNullException("problems");
			if (projects == null) throw new ArgumentNullException("projects");
			if (operations == null) throw new ArgumentNullException("operations");
			if (removeOperation == null) throw new ArgumentNullException("removeOperation");
			if (traceCategories == null) throw new ArgumentNullException("traceCategories");
			if (terminate == null) throw new ArgumentNullException("terminate");
			
			_Error = error;
			_StartStatus = startStatus;
			_Initialized = initialized;
			_SchemaCompareSessions = schemaCompareSessions;
			_PublishSessions = publishSessions;
			_UpdateProjectFromDatabase = updateProjectFromDatabase;
			_MakeProjectCrossPlatform = makeProjectCrossPlatform;
			_RefreshFileSystem = refreshFileSystem;
			_Problems = problems;
			_Projects = projects;
			_Operations = operations;
			_RemoveOperation = removeOperation;
			_TraceCategories = traceCategories;
			_Terminate = terminate;
			// These flags are set here, in construction, before the public constructor identifies
			// and binds the model.
			_Problems.OptimizeNested = true;
			_TraceCategories.OptimizeNested = true;
			_MakeProjectCrossPlatform.Async = true;
			_RefreshFileSystem.Async = true;
			
			// When the model is identified, each child's RdId is mixed from these string keys, so
			// a key must match the name the other process uses for the same child.
			BindableChildren.Add(new KeyValuePair<string, object?>("error", _Error));
			BindableChildren.Add(new KeyValuePair<string, object?>("startStatus", _StartStatus));
			BindableChildren.Add(new KeyValuePair<string, object?>("initialized", _Initialized));
			BindableChildren.Add(new KeyValuePair<string, object?>("schemaCompareSessions", _SchemaCompareSessions));
			BindableChildren.Add(new KeyValuePair<string, object?>("publishSessions", _PublishSessions));
			BindableChildren.Add(new KeyValuePair<string, object?>("updateProjectFromDatabase", _UpdateProjectFromDatabase));
			BindableChildren.Add(new KeyValuePair<string, object?>("makeProjectCrossPlatform", _MakeProjectCrossPlatform));
			BindableChildren.Add(new KeyValuePair<string, object?>("refreshFileSystem", _RefreshFileSystem));
			BindableChildren.Add(new KeyValuePair<string, object?>("problems", _Problems));
			BindableChildren.Add(new KeyValuePair<string, object?>("projects", _Projects));
			BindableChildren.Add(new KeyValuePair<string, object?>("operations", _Operations));
			BindableChildren.Add(new KeyValuePair<string, object?>("removeOperation", _RemoveOperation));
			BindableChildren.Add(new KeyValuePair<string, object?>("traceCategories", _TraceCategories));
			BindableChildren.Add(new KeyValuePair<string, object?>("terminate", _Terminate));
		}
		
		#endregion
		
		#region Constructor
		
		/// <summary>
		/// Private and reached only through the public constructor; it creates every child with the
		/// serializer pair that matches its value type, using the static list delegates for the
		/// trace-categories property.
		/// </summary>
		private SqlProjWorkerToFrontendModel() : this(
			new RdSignal<string>(Serializers.ReadString, Serializers.WriteString),
			new RdSignal<RdSqlProjWorkerStartStatus>(RdSqlProjWorkerStartStatus.Read, RdSqlProjWorkerStartStatus.Write),
			new RdSignal<bool>(Serializers.ReadBool, Serializers.WriteBool),
			new RdList<RdSchemaCompareSession>(RdSchemaCompareSession.Read, RdSchemaCompareSession.Write, 1),
			new RdList<RdPublishSession>(RdPublishSession.Read, RdPublishSession.Write, 1),
			new RdSignal<RdUpdateProjectFromDatabaseParams>(RdUpdateProjectFromDatabaseParams.Read, RdUpdateProjectFromDatabaseParams.Write),
			new RdCall<string, bool>(Serializers.ReadString, Serializers.WriteString, Serializers.ReadBool, Serializers.WriteBool),
			new RdSignal<RdRefreshFileSystemRequest>(RdRefreshFileSystemRequest.Read, RdRefreshFileSystemRequest.Write),
			new RdList<RdSqlProjWorkerProblem>(RdSqlProjWorkerProblem.Read, RdSqlProjWorkerProblem.Write, 1),
			new RdList<RdSqlProject>(RdSqlProject.Read, RdSqlProject.Write, 1),
			new RdMap<Guid, RdOperation>(Serializers.ReadGuid, Serializers.WriteGuid, RdOperation.Read, RdOperation.Write),
			new RdSignal<Guid>(Serializers.ReadGuid, Serializers.WriteGuid),
			new RdProperty<List<string>>(ReadStringList, WriteStringList),
			new RdSignal<Unit>(Serializers.ReadVoid, Serializers.WriteVoid)
		)
		{
		}
		#endregion
		/// <summary>
		/// Fixed value handed to the RdExtBase base class; it is a constant and not computed from
		/// the fields here.
		/// </summary>
		protected override long SerializationHash => -2235534152804368386L;
		
		/// <summary>
		/// Gives the base class the static registration method, so the declared types get
		/// registered on the serializers it passes in.
		/// </summary>
		protected override Action<ISerializers> Register => RegisterDeclaredTypesSerializers;
		
		/// <summary>
		/// Registers a read/write pair for each declared polymorphic type, the _Unknown variants
		/// included, so values of these types can be written and read back by their registered type
		/// when they pass through the model's children.
		/// </summary>
		public static void RegisterDeclaredTypesSerializers(ISerializers serializers)
		{
			serializers.Register(RdSchemaCompareProperty.Read, RdSchemaCompareProperty.Write);
			serializers.Register(RdSchemaCompareElement.Read, RdSchemaCompareElement.Write);
			serializers.Register(RdCompareSession.Read, RdCompareSession.Write);
			serializers.Register(RdGenerateScriptSession.Read, RdGenerateScriptSession.Write);
			serializers.Register(RdUpdateTargetSession.Read, RdUpdateTargetSession.Write);
			serializers.Register(RdSessionInitializationSuccess.Read, RdSessionInitializationSuccess.Write);
			serializers.Register(RdSessionInitializationFailed.Read, RdSessionInitializationFailed.Write);
			serializers.Register(RdSchemaCompareSessionProblem.Read, RdSchemaCompareSessionProblem.Write);
			serializers.Register(RdSqlProjectProblem.Read, RdSqlProjectProblem.Write);
			serializers.Register(RdSchemaCompareParticipantForProject.Read, RdSchemaCompareParticipantForProject.Write);
			serializers.Register(RdSchemaCompareParticipantForDatabase.Read, RdSchemaCompareParticipantForDatabase.Write);
			serializers.Register(RdSchemaCompareParticipantForDacpac.Read, RdSchemaCompareParticipantForDacpac.Write);
			serializers.Register(RdSetSchemaCompareParticipantForProjectRequest.Read, RdSetSchemaCompareParticipantForProjectRequest.Write);
			serializers.Register(RdSetSchemaCompareParticipantForDatabaseRequest.Read, RdSetSchemaCompareParticipantForDatabaseRequest.Write);
			serializers.Register(RdSetSchemaCompareParticipantForDacpacRequest.Read, RdSetSchemaCompareParticipantForDacpacRequest.Write);
			serializers.Register(RdSqlPasswordAuthentication.Read, RdSqlPasswordAuthentication.Write);
			serializers.Register(RdIntegratedSecurityAuthentication.Read, RdIntegratedSecurityAuthentication.Write);
			serializers.Register(RdActiveDirectoryIntegratedAuthentication.Read, RdActiveDirectoryIntegratedAuthentication.Write);
			serializers.Register(RdActiveDirectoryInteractiveAuthentication.Read, RdActiveDirectoryInteractiveAuthentication.Write);
			serializers.Register(RdActiveDirectoryPasswordAuthentication.Read, RdActiveDirectoryPasswordAuthentication.Write);
			serializers.Register(RdNoAuthentication.Read, RdNoAuthentication.Write);
			serializers.Register(RdSqlProjWorkerStartStatusSuccess.Read, RdSqlProjWorkerStartStatusSuccess.Write);
			serializers.Register(RdSqlProjWorkerStartStatusFailure.Read, RdSqlProjWorkerStartStatusFailure.Write);
			serializers.Register(RdGenerateDeployScriptForPublish.Read, RdGenerateDeployScriptForPublish.Write);
			serializers.Register(RdGenerateDeployScriptForSchemaCompare.Read, RdGenerateDeployScriptForSchemaCompare.Write);
			serializers.Register(RdBuildProject.Read, RdBuildProject.Write);
			serializers.Register(RdDeployToDatabase.Read, RdDeployToDatabase.Write);
			serializers.Register(RdOtherOperation.Read, RdOtherOperation.Write);
			serializers.Register(RdLoadedSqlProject.Read, RdLoadedSqlProject.Write);
			serializers.Register(RdUnloadedSqlProject.Read, RdUnloadedSqlProject.Write);
			serializers.Register(RdSchemaCompareNode_Unknown.Read, RdSchemaCompareNode_Unknown.Write);
			serializers.Register(RdSession_Unknown.Read, RdSession_Unknown.Write);
			serializers.Register(RdSessionInitializationResult_Unknown.Read, RdSessionInitializationResult_Unknown.Write);
			serializers.Register(RdSqlProjWorkerProblem_Unknown.Read, RdSqlProjWorkerProblem_Unknown.Write);
			serializers.Register(RdSchemaCompareParticipant_Unknown.Read, RdSchemaCompareParticipant_Unknown.Write);
			serializers.Register(RdSetSchemaCompareParticipantRequest_Unknown.Read, RdSetSchemaCompareParticipantRequest_Unknown.Write);
			serializers.Register(RdAuthentication_Unknown.Read, RdAuthentication_Unknown.Write);
			serializers.Register(RdSqlProjWorkerStartStatus_Unknown.Read, RdSqlProjWorkerStartStatus_Unknown.Write);
			serializers.Register(RdOperation_Unknown.Read, RdOperation_Unknown.Write);
			serializers.Register(RdGenerateDeployScript_Unknown.Read, RdGenerateDeployScript_Unknown.Write);
			serializers.Register(RdSqlProject_Unknown.Read, RdSqlProject_Unknown.Write);
			// RegisterToplevelOnce keys the registration on the WorkerToIdeaRoot type, so its
			// declared types are added only once even if several models call this on the same
			// serializers.
			serializers.RegisterToplevelOnce(typeof(WorkerToIdeaRoot),  
			                                WorkerToIdeaRoot.RegisterDeclaredTypesSerializers);
		}

		/// <summary>
		/// The only public way to create the model; the chained parameterless constructor builds
		/// all children before identity and binding happen here.
		/// </summary>
		public SqlProjWorkerToFrontendModel(Lifetime lifetime, IProtocol protocol) : this()
		{
			// Identify runs before BindTopLevel so the model and its children already hold their
			// ids when binding starts; both sides must use the same name string to arrive at the
			// same ids.
			Identify(protocol.Identities, RdId.Root.Mix("SqlProjWorkerToFrontendModel"));
			// Binds the model under the given lifetime; once bound, each child exchanges its
			// values with the other process.
			BindTopLevel(lifetime, protocol, "SqlProjWorkerToFrontendModel");
		}
		#region Pretty print
		
		/// <summary>
		/// Prints every child under its key, one per line; the indent cookie is disposed by the
		/// using block, which restores the indentation before the closing parenthesis.
		/// </summary>
		public override void Print(PrettyPrinter printer)
		{
			printer.Println("SqlProjWorkerToFrontendModel (");
			using (printer.IndentCookie()) {
				printer.Print("error = "); _Error.PrintEx(printer); printer.Println();
				printer.Print("startStatus = "); _StartStatus.PrintEx(printer); printer.Println();
				printer.Print("initialized = "); _Initialized.PrintEx(printer); printer.Println();
				printer.Print("schemaCompareSessions = "); _SchemaCompareSessions.PrintEx(printer); printer.Println();
				printer.Print("publishSessions = "); _PublishSessions.PrintEx(printer); printer.Println();
				printer.Print("updateProjectFromDatabase = "); _UpdateProjectFromDatabase.PrintEx(printer); printer.Println();
				printer.Print("makeProjectCrossPlatform = "); _MakeProjectCrossPlatform.PrintEx(printer); printer.Println();
				printer.Print("refreshFileSystem = "); _RefreshFileSystem.PrintEx(printer); printer.Println();
				printer.Print("problems = "); _Problems.PrintEx(printer); printer.Println();
				printer.Print("projects = "); _Projects.PrintEx(printer); printer.Println();
				printer.Print("operations = "); _Operations.PrintEx(printer); printer.Println();
				printer.Print("removeOperation = "); _RemoveOperation.PrintEx(printer); printer.Println();
				printer.Print("traceCategories = "); _TraceCategories.PrintEx(printer); printer.Println();
				printer.Print("terminate = "); _Terminate.PrintEx(printer); printer.Println();
			}
			printer.Print(")");
		}
		
		/// <summary>
		/// Reuses Print with a SingleLinePrettyPrinter, so the string holds the same key and child
		/// order as the multi-line form.
		/// </summary>
		public override string ToString()
		{
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}
		
		#endregion
	}

	/// <summary>
	/// Authentication variant with no data: Write emits nothing, Read only constructs a new
	/// instance, and every two instances compare equal.
	/// </summary>
	public sealed class RdActiveDirectoryIntegratedAuthentication : RdAuthentication
	{
		//pretty print
		public void Print(PrettyPrinter printer)
		{
			printer.Println("RdActiveDirectoryIntegratedAuthentication (");
			printer.Print(")");
		}
		//toString
		public override string ToString()
		{
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}
		
		public RdActiveDirectoryIntegratedAuthentication()
		{
		}
		#region Serializer
		
		/// <summary>
		/// Reads no bytes, matching Write, which writes none.
		/// </summary>
		public static CtxReadDelegate<RdActiveDirectoryIntegratedAuthentication> Read = (ctx, reader) => 
		{
			var _result = new RdActiveDirectoryIntegratedAuthentication();
			return _result;
		};
		
		public static CtxWriteDelegate<RdActiveDirectoryIntegratedAuthentication> Write = (ctx, writer, value) => 
		{
		};
		#endregion
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// Requires the exact same runtime type before casting, so the cast in the next line
			// cannot fail.
			if (obj.GetType() != GetType()) return false;
			return Equals((RdActiveDirectoryIntegratedAuthentication) obj);
		}

		public bool Equals(RdActiveDirectoryIntegratedAuthentication? other)
		{
			if (ReferenceEquals(null, other)) return false;
			// With no fields to compare, any non-null instance of this type counts as equal.
			return true;
		}
		
		public override int GetHashCode()
		{
			unchecked 
			{
				// A constant hash of 0 keeps GetHashCode consistent with Equals, since all
				// instances are equal.
				var hash = 0;
				return hash;
			}
		}
	}
	/// <summary>
	/// Authentication variant holding one user string; it is written and read as that single
	/// string, and equality and hashing use only that value.
	/// </summary>
	public sealed class RdActiveDirectoryInteractiveAuthentication : RdAuthentication
	{
		//pretty print
		public void Print(PrettyPrinter printer)
		{
			printer.Println("RdActiveDirectoryInteractiveAuthentication (");
			using (printer.IndentCookie()) {
				printer.Print("user = "); User.PrintEx(printer); printer.Println();
			}
			printer.Print(")");
		}
		//toString
		public override string ToString()
		{
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}
		#region Primary ctor
		
		/// <summary>
		/// The private setter means User is set once, by the constructor, and the constructor
		/// rejects null.
		/// </summary>
		public string User {get; private set;}
		
		
		public RdActiveDirectoryInteractiveAuthentication(string user)
		{
			// Read passes the string from the stream straight into this constructor, so a null
			// user reaching this point throws.
			if (user == null) throw new ArgumentNullException("user");
			
			
			User = user;
		}
		#endregion
		#region Serializer
		
		/// <summary>
		/// The field order here must match Write: one string, read back as the user.
		/// </summary>
		public static CtxReadDelegate<RdActiveDirectoryInteractiveAuthentication> Read = (ctx, reader) => 
		{
			var _user = reader.ReadString();
			var _result = new RdActiveDirectoryInteractiveAuthentication(_user);
			return _result;
		};
		
		public static CtxWriteDelegate<RdActiveDirectoryInteractiveAuthentication> Write = (ctx, writer, value) => 
		{
			// Writes only User; the reader on the other side must read exactly one string.
			writer.Write(value.User);
		};
		#endregion
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((RdActiveDirectoryInteractiveAuthentication) obj);
		}

		public bool Equals(RdActiveDirectoryInteractiveAuthentication? other)
		{
			if (ReferenceEquals(null, other)) return false;
			// Same-reference shortcut; otherwise equality falls to the ordinal, case-sensitive
			// string comparison below, so "ab" and "AB" are different users.
			if (ReferenceEquals(this, other)) return true;
			
			return User == other.User;
		}
		
		public override int GetHashCode()
		{
			unchecked 
			{
				var hash = 0;
				// Starting from 0, the hash becomes 0 * 31 + User.GetHashCode(), which is just
				// User's hash; unchecked allows the multiply-add to wrap rather than throw if
				// later fields push it past int range.
				hash = hash * 31 + User.GetHashCode();
				return hash;
			}
		}
	}
}
