/*
 * Defines the root Rd model shared by both ends of the driver protocol: a nullable driver
 * property, one int-keyed map for each kind of entity, and a Terminate signal. The private
 * constructor stores the given reactive children, marks them Async and names each one for binding.
 * The public parameterless constructor builds those children with the serializers for their key
 * and value types. The protocol constructor then identifies the model and binds it at top level,
 * and RegisterDeclaredTypesSerializers registers the concrete types that travel in slots typed as
 * their base.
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
	/// <p>The driver backend's model: the driver and every entity opened through it, by id.</p>
	/// </summary>
	public sealed class JdbcModel : RdExtBase
	{
		//constants
		protected override long SerializationHash => unchecked((-7436091851735293417L));
		
		/// <summary>
		/// Hands the runtime the method that registers this model's declared types with the
		/// serializers.
		/// </summary>
		protected override Action<ISerializers> Register => RegisterDeclaredTypesSerializers;
		
		//fields
		[NotNull] private readonly RdProperty<RdDriver?> _Driver;
		/// <summary>
		/// Consumers see each child only through its viewable interface; the Rd types stay private
		/// to the model.
		/// </summary>
		[NotNull] public IViewableProperty<RdDriver?> Driver => _Driver;
		
		/// <summary>
		/// Entities of each kind live in a map keyed by an int id. Putting a second entity under
		/// the same id replaces the first.
		/// </summary>
		[NotNull] private readonly RdMap<int, RdConnection> _Connections;
		[NotNull] public IViewableMap<int, RdConnection> Connections => _Connections;
		
		[NotNull] private readonly RdMap<int, RdResultSet> _ResultSets;
		[NotNull] public IViewableMap<int, RdResultSet> ResultSets => _ResultSets;
		
		[NotNull] private readonly RdMap<int, RdBasicStatement> _BasicStatements;
		[NotNull] public IViewableMap<int, RdBasicStatement> BasicStatements => _BasicStatements;
		
		[NotNull] private readonly RdMap<int, RdPreparedStatement> _PreparedStatements;
		[NotNull] public IViewableMap<int, RdPreparedStatement> PreparedStatements => _PreparedStatements;
		
		[NotNull] private readonly RdMap<int, RdCallableStatement> _CallableStatements;
		[NotNull] public IViewableMap<int, RdCallableStatement> CallableStatements => _CallableStatements;
		
		[NotNull] private readonly RdMap<int, RdStatementParameter> _Parameters;
		[NotNull] public IViewableMap<int, RdStatementParameter> Parameters => _Parameters;
		
		[NotNull] private readonly RdSignal<Unit> _Terminate;
		/// <summary>
		/// Terminate carries no data, so firing it is the whole message. It is exposed only as a
		/// source to subscribe to.
		/// </summary>
		[NotNull] public ISource<Unit> Terminate => _Terminate;
		
		//initializer
		private JdbcModel([NotNull] RdProperty<RdDriver?> driver, [NotNull] RdMap<int, RdConnection> connections, [NotNull] RdMap<int, RdResultSet> resultSets, [NotNull] RdMap<int, RdBasicStatement> basicStatements, [NotNull] RdMap<int, RdPreparedStatement> preparedStatements, [NotNull] RdMap<int, RdCallableStatement> callableStatements, [NotNull] RdMap<int, RdStatementParameter> parameters, [NotNull] RdSignal<Unit> terminate)
		{
			// Every child is required, and a null child fails at once with its parameter name.
			if (driver == null) throw new ArgumentNullException("driver");
			if (connections == null) throw new ArgumentNullException("connections");
			if (resultSets == null) throw new ArgumentNullException("resultSets");
			if (basicStatements == null) throw new ArgumentNullException("basicStatements");
			if (preparedStatements == null) throw new ArgumentNullException("preparedStatements");
			if (callableStatements == null) throw new ArgumentNullException("callableStatements");
			if (parameters == null) throw new ArgumentNullException("parameters");
			if (terminate == null) throw new ArgumentNullException("terminate");
			
			_Driver = driver;
			_Connections = connections;
			_ResultSets = resultSets;
			_BasicStatements = basicStatements;
			_PreparedStatements = preparedStatements;
			_CallableStatements = callableStatements;
			_Parameters = parameters;
			_Terminate = terminate;
			// Lets the driver property hold null, which matches the nullable serializers it was
			// built with.
			_Driver.ValueCanBeNull = true;
			// Async marks each child so the Rd runtime does not tie its changes to the protocol's
			// scheduler thread.
			_Driver.Async = true;
			_Connections.Async = true;
			_ResultSets.Async = true;
			_BasicStatements.Async = true;
			_PreparedStatements.Async = true;
			_CallableStatements.Async = true;
			_Parameters.Async = true;
			_Terminate.Async = true;
			
			// Each child is registered under a name. Identification derives the child's id from
			// the parent's id and this name, so both ends must use the same names.
			BindableChildren.Add(new KeyValuePair<string, object>("driver", _Driver));
			BindableChildren.Add(new KeyValuePair<string, object>("connections", _Connections));
			BindableChildren.Add(new KeyValuePair<string, object>("resultSets", _ResultSets));
			BindableChildren.Add(new KeyValuePair<string, object>("basicStatements", _BasicStatements));
			BindableChildren.Add(new KeyValuePair<string, object>("preparedStatements", _PreparedStatements));
			BindableChildren.Add(new KeyValuePair<string, object>("callableStatements", _CallableStatements));
			BindableChildren.Add(new KeyValuePair<string, object>("parameters", _Parameters));
			BindableChildren.Add(new KeyValuePair<string, object>("terminate", _Terminate));
		}
		//primary ctor
		public JdbcModel() : this(
			new RdProperty<RdDriver?>(ReadRdDriverNullable, WriteRdDriverNullable),
			new RdMap<int, RdConnection>(JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt, RdConnection.Read, RdConnection.Write),
			new RdMap<int, RdResultSet>(JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt, RdResultSet.Read, RdResultSet.Write),
			new RdMap<int, RdBasicStatement>(JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt, RdBasicStatement.Read, RdBasicStatement.Write),
			new RdMap<int, RdPreparedStatement>(JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt, RdPreparedStatement.Read, RdPreparedStatement.Write),
			new RdMap<int, RdCallableStatement>(JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt, RdCallableStatement.Read, RdCallableStatement.Write),
			new RdMap<int, RdStatementParameter>(JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt, RdStatementParameter.Read, RdStatementParameter.Write),
			new RdSignal<Unit>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid)
			) {}
		//statics
		public static CtxReadDelegate<RdDriver?> ReadRdDriverNullable = RdDriver.Read.NullableClass();
		/// <summary>
		/// NullableClass wraps RdDriver's own read and write delegates so that a null driver can
		/// also be carried on the wire.
		/// </summary>
		public static CtxWriteDelegate<RdDriver?> WriteRdDriverNullable = RdDriver.Write.NullableClass();
		//pretty print
		public override void Print(PrettyPrinter printer)
		{
			// Prints each child on its own indented line. ToString reuses this method with a
			// single-line printer.
			printer.Println("JdbcModel (");
			using (printer.IndentCookie())
			{
				printer.Print("driver = "); _Driver.PrintEx(printer); printer.Println();
				printer.Print("connections = "); _Connections.PrintEx(printer); printer.Println();
				printer.Print("resultSets = "); _ResultSets.PrintEx(printer); printer.Println();
				printer.Print("basicStatements = "); _BasicStatements.PrintEx(printer); printer.Println();
				printer.Print("preparedStatements = "); _PreparedStatements.PrintEx(printer); printer.Println();
				printer.Print("callableStatements = "); _CallableStatements.PrintEx(printer); printer.Println();
				printer.Print("parameters = "); _Parameters.PrintEx(printer); printer.Println();
				printer.Print("terminate = "); _Terminate.PrintEx(printer); printer.Println();
			}
			printer.Print(")");
		}
		
		/// <summary>
		/// Lists the concrete classes that can arrive in a slot typed as their base, such as
		/// RdApplicationError where an RdError is expected. Any new subtype used that way must be
		/// added here.
		/// </summary>
		public static void RegisterDeclaredTypesSerializers(ISerializers serializers)
		{
			serializers.Register(RdConnectionInitialState.Read, RdConnectionInitialState.Write);
			serializers.Register(RdBasicStatementInitialState.Read, RdBasicStatementInitialState.Write);
			serializers.Register(RdStatementWithParamsInitialState.Read, RdStatementWithParamsInitialState.Write);
			serializers.Register(RdStatementParameterInitialState.Read, RdStatementParameterInitialState.Write);
			serializers.Register(RdResultSetInitialState.Read, RdResultSetInitialState.Write);
			serializers.Register(RdResultSetExecutionResult.Read, RdResultSetExecutionResult.Write);
			serializers.Register(RdUpdateCountExecutionResult.Read, RdUpdateCountExecutionResult.Write);
			serializers.Register(RdExecuteBatchSuccess.Read, RdExecuteBatchSuccess.Write);
			serializers.Register(RdExecuteBatchFailure.Read, RdExecuteBatchFailure.Write);
			serializers.Register(RdDbmsError.Read, RdDbmsError.Write);
			serializers.Register(RdApplicationError.Read, RdApplicationError.Write);
		}
		
		public JdbcModel(JetBrains.Lifetimes.Lifetime lifetime, IProtocol protocol) : this()
		{
			// Identify runs before BindTopLevel so the model and its children already have ids
			// when they are bound. Mixing the root id with the model name gives the same id on
			// both ends.
			Identify(protocol.Identities, protocol.Identities.Mix(RdId.Root, "JdbcModel"));
			BindTopLevel(lifetime, protocol, "JdbcModel");
		}
		//toString
		public override string ToString()
		{
			// The single-line printer gives a one-line rendering of the same fields that Print
			// writes.
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}
	}
}
