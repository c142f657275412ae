/*
 * Models one open connection as an Rd bindable object made of fifteen children. These are a
 * property holding RdDatabaseMetadata, ten calls whose requests and responses are string, int,
 * bool or Unit, and four signals carrying statement initial states or Unit. Every child is
 * checked, flagged Async and registered in BindableChildren by the private constructor, and both
 * the public constructor and the static Read go through it. Read and Write stream the connection's
 * RdId and then each child in one fixed order, and Print walks the same list. Adding or removing a
 * child means editing the fields, the constructor, both serializers and Print together.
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
	/// <p>An open connection.</p>
	/// </summary>
	public sealed class RdConnection : RdBindableBase
	{
		//fields
		[NotNull] private readonly RdProperty<RdDatabaseMetadata> _Metadata;
		/// <summary>
		/// The private field keeps the concrete RdProperty that Write serializes, while the public
		/// getter hands out only the viewable-property interface.
		/// </summary>
		[NotNull] public IViewableProperty<RdDatabaseMetadata> Metadata => _Metadata;
		
		[NotNull] private readonly RdCall<string, Unit> _SetCatalog;
		/// <summary>
		/// Calls are exposed as IRdEndpoint, the handling side of an Rd call: the handler installed
		/// here receives the string request. The Unit response type means the reply carries no
		/// value.
		/// </summary>
		[NotNull] public IRdEndpoint<string, Unit> SetCatalog => _SetCatalog;
		
		[NotNull] private readonly RdCall<int, Unit> _SetIsolationLevel;
		/// <summary>
		/// The isolation level travels as a plain int through ReadInt and WriteInt, and nothing in
		/// this type limits its range.
		/// </summary>
		[NotNull] public IRdEndpoint<int, Unit> SetIsolationLevel => _SetIsolationLevel;
		
		[NotNull] private readonly RdCall<int, Unit> _SetResultSetHoldability;
		[NotNull] public IRdEndpoint<int, Unit> SetResultSetHoldability => _SetResultSetHoldability;
		
		[NotNull] private readonly RdCall<bool, Unit> _SetAutoCommit;
		[NotNull] public IRdEndpoint<bool, Unit> SetAutoCommit => _SetAutoCommit;
		
		[NotNull] private readonly RdCall<Unit, string> _GetSchema;
		/// <summary>
		/// GetSchema reverses the shape of the setters: its request is Unit and its response is a
		/// string.
		/// </summary>
		[NotNull] public IRdEndpoint<Unit, string> GetSchema => _GetSchema;
		
		[NotNull] private readonly RdCall<Unit, Unit> _RollbackTransaction;
		/// <summary>
		/// RollbackTransaction and CommitCurrentTransaction are Unit-to-Unit calls, so neither the
		/// request nor the reply carries data beyond the call itself.
		/// </summary>
		[NotNull] public IRdEndpoint<Unit, Unit> RollbackTransaction => _RollbackTransaction;
		
		[NotNull] private readonly RdCall<string, Unit> _RollbackTransactionToSavepoint;
		/// <summary>
		/// The savepoint string uses the plain string serializer, not the nullable wrapper the
		/// other models in this namespace use for optional strings.
		/// </summary>
		[NotNull] public IRdEndpoint<string, Unit> RollbackTransactionToSavepoint => _RollbackTransactionToSavepoint;
		
		[NotNull] private readonly RdCall<Unit, Unit> _CommitCurrentTransaction;
		[NotNull] public IRdEndpoint<Unit, Unit> CommitCurrentTransaction => _CommitCurrentTransaction;
		
		[NotNull] private readonly RdCall<string, Unit> _SetSavepoint;
		[NotNull] public IRdEndpoint<string, Unit> SetSavepoint => _SetSavepoint;
		
		[NotNull] private readonly RdCall<Unit, bool> _CheckIfValid;
		/// <summary>
		/// CheckIfValid takes no argument and answers with a bool, read and written by ReadBool and
		/// WriteBool.
		/// </summary>
		[NotNull] public IRdEndpoint<Unit, bool> CheckIfValid => _CheckIfValid;
		
		[NotNull] private readonly RdSignal<RdBasicStatementInitialState> _CreateBasicStatement;
		/// <summary>
		/// Signals are exposed as ISource, which lets code here subscribe to incoming values. Each
		/// statement state is streamed with that state type's own Read and Write.
		/// </summary>
		[NotNull] public ISource<RdBasicStatementInitialState> CreateBasicStatement => _CreateBasicStatement;
		
		[NotNull] private readonly RdSignal<RdStatementWithParamsInitialState> _CreatePreparedStatement;
		/// <summary>
		/// CreatePreparedStatement and CreateCallableStatement carry the same payload type, so only
		/// their field names and registration names tell them apart. Swapping them anywhere would
		/// still compile.
		/// </summary>
		[NotNull] public ISource<RdStatementWithParamsInitialState> CreatePreparedStatement => _CreatePreparedStatement;
		
		[NotNull] private readonly RdSignal<RdStatementWithParamsInitialState> _CreateCallableStatement;
		[NotNull] public ISource<RdStatementWithParamsInitialState> CreateCallableStatement => _CreateCallableStatement;
		
		[NotNull] private readonly RdSignal<Unit> _Close;
		/// <summary>
		/// Close carries Unit, so the arrival of the signal is the whole message.
		/// </summary>
		[NotNull] public ISource<Unit> Close => _Close;
		
		//initializer
		private RdConnection([NotNull] RdProperty<RdDatabaseMetadata> metadata, [NotNull] RdCall<string, Unit> setCatalog, [NotNull] RdCall<int, Unit> setIsolationLevel, [NotNull] RdCall<int, Unit> setResultSetHoldability, [NotNull] RdCall<bool, Unit> setAutoCommit, [NotNull] RdCall<Unit, string> getSchema, [NotNull] RdCall<Unit, Unit> rollbackTransaction, [NotNull] RdCall<string, Unit> rollbackTransactionToSavepoint, [NotNull] RdCall<Unit, Unit> commitCurrentTransaction, [NotNull] RdCall<string, Unit> setSavepoint, [NotNull] RdCall<Unit, bool> checkIfValid, [NotNull] RdSignal<RdBasicStatementInitialState> createBasicStatement, [NotNull] RdSignal<RdStatementWithParamsInitialState> createPreparedStatement, [NotNull] RdSignal<RdStatementWithParamsInitialState> createCallableStatement, [NotNull] RdSignal<Unit> close)
		{
			// Every child is required. A null argument throws before any field is assigned, so a
			// partly built connection never reaches the registration below.
			if (metadata == null) throw new ArgumentNullException("metadata");
			if (setCatalog == null) throw new ArgumentNullException("setCatalog");
			if (setIsolationLevel == null) throw new ArgumentNullException("setIsolationLevel");
			if (setResultSetHoldability == null) throw new ArgumentNullException("setResultSetHoldability");
			if (setAutoCommit == null) throw new ArgumentNullException("setAutoCommit");
			if (getSchema == null) throw new ArgumentNullException("getSchema");
			if (rollbackTransaction == null) throw new ArgumentNullException("rollbackTransaction");
			if (rollbackTransactionToSavepoint == null) throw new ArgumentNullException("rollbackTransactionToSavepoint");
			if (commitCurrentTransaction == null) throw new ArgumentNullException("commitCurrentTransaction");
			if (setSavepoint == null) throw new ArgumentNullException("setSavepoint");
			if (checkIfValid == null) throw new ArgumentNullException("checkIfValid");
			if (createBasicStatement == null) throw new ArgumentNullException("createBasicStatement");
			if (createPreparedStatement == null) throw new ArgumentNullException("createPreparedStatement");
			if (createCallableStatement == null) throw new ArgumentNullException("createCallableStatement");
			if (close == null) throw new ArgumentNullException("close");
			
			_Metadata = metadata;
			_SetCatalog = setCatalog;
			_SetIsolationLevel = setIsolationLevel;
			_SetResultSetHoldability = setResultSetHoldability;
			_SetAutoCommit = setAutoCommit;
			_GetSchema = getSchema;
			_RollbackTransaction = rollbackTransaction;
			_RollbackTransactionToSavepoint = rollbackTransactionToSavepoint;
			_CommitCurrentTransaction = commitCurrentTransaction;
			_SetSavepoint = setSavepoint;
			_CheckIfValid = checkIfValid;
			_CreateBasicStatement = createBasicStatement;
			_CreatePreparedStatement = createPreparedStatement;
			_CreateCallableStatement = createCallableStatement;
			_Close = close;
			// The Async flag is set here, inside the shared constructor, so connections from the
			// public constructor and from Read both get it on all fifteen children before
			// registration.
			_Metadata.Async = true;
			_SetCatalog.Async = true;
			_SetIsolationLevel.Async = true;
			_SetResultSetHoldability.Async = true;
			_SetAutoCommit.Async = true;
			_GetSchema.Async = true;
			_RollbackTransaction.Async = true;
			_RollbackTransactionToSavepoint.Async = true;
			_CommitCurrentTransaction.Async = true;
			_SetSavepoint.Async = true;
			_CheckIfValid.Async = true;
			_CreateBasicStatement.Async = true;
			_CreatePreparedStatement.Async = true;
			_CreateCallableStatement.Async = true;
			_Close.Async = true;
			
			// Each key is the name the child is registered under with the bindable base. The keys
			// repeat the labels Print uses, but they are separate literals, so renaming a child
			// means changing both.
			BindableChildren.Add(new KeyValuePair<string, object>("metadata", _Metadata));
			BindableChildren.Add(new KeyValuePair<string, object>("setCatalog", _SetCatalog));
			BindableChildren.Add(new KeyValuePair<string, object>("setIsolationLevel", _SetIsolationLevel));
			BindableChildren.Add(new KeyValuePair<string, object>("setResultSetHoldability", _SetResultSetHoldability));
			BindableChildren.Add(new KeyValuePair<string, object>("setAutoCommit", _SetAutoCommit));
			BindableChildren.Add(new KeyValuePair<string, object>("getSchema", _GetSchema));
			BindableChildren.Add(new KeyValuePair<string, object>("rollbackTransaction", _RollbackTransaction));
			BindableChildren.Add(new KeyValuePair<string, object>("rollbackTransactionToSavepoint", _RollbackTransactionToSavepoint));
			BindableChildren.Add(new KeyValuePair<string, object>("commitCurrentTransaction", _CommitCurrentTransaction));
			BindableChildren.Add(new KeyValuePair<string, object>("setSavepoint", _SetSavepoint));
			BindableChildren.Add(new KeyValuePair<string, object>("checkIfValid", _CheckIfValid));
			BindableChildren.Add(new KeyValuePair<string, object>("createBasicStatement", _CreateBasicStatement));
			BindableChildren.Add(new KeyValuePair<string, object>("createPreparedStatement", _CreatePreparedStatement));
			BindableChildren.Add(new KeyValuePair<string, object>("createCallableStatement", _CreateCallableStatement));
			BindableChildren.Add(new KeyValuePair<string, object>("close", _Close));
		}
		//primary ctor
		public RdConnection() : this(
			new RdProperty<RdDatabaseMetadata>(RdDatabaseMetadata.Read, RdDatabaseMetadata.Write),
			new RdCall<string, Unit>(JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid),
			new RdCall<int, Unit>(JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid),
			new RdCall<int, Unit>(JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid),
			new RdCall<bool, Unit>(JetBrains.Rd.Impl.Serializers.ReadBool, JetBrains.Rd.Impl.Serializers.WriteBool, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid),
			new RdCall<Unit, string>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString),
			new RdCall<Unit, Unit>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid),
			new RdCall<string, Unit>(JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid),
			new RdCall<Unit, Unit>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid),
			new RdCall<string, Unit>(JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid),
			new RdCall<Unit, bool>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, JetBrains.Rd.Impl.Serializers.ReadBool, JetBrains.Rd.Impl.Serializers.WriteBool),
			new RdSignal<RdBasicStatementInitialState>(RdBasicStatementInitialState.Read, RdBasicStatementInitialState.Write),
			new RdSignal<RdStatementWithParamsInitialState>(RdStatementWithParamsInitialState.Read, RdStatementWithParamsInitialState.Write),
			new RdSignal<RdStatementWithParamsInitialState>(RdStatementWithParamsInitialState.Read, RdStatementWithParamsInitialState.Write),
			new RdSignal<Unit>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid)
			) {}
		//statics
		
		public static CtxReadDelegate<RdConnection> Read = (ctx, reader) =>
		{
			// The connection's own RdId comes first in the stream, as Write puts it there, and
			// WithId attaches it once all children have been read.
			var _id = RdId.Read(reader);
			// Each child's Read gets the same serializers the public constructor uses, so a child
			// read from the stream has the same request and response types as one made locally.
			var metadata = RdProperty<RdDatabaseMetadata>.Read(ctx, reader, RdDatabaseMetadata.Read, RdDatabaseMetadata.Write);
			var setCatalog = RdCall<string, Unit>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
			var setIsolationLevel = RdCall<int, Unit>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
			var setResultSetHoldability = RdCall<int, Unit>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
			var setAutoCommit = RdCall<bool, Unit>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadBool, JetBrains.Rd.Impl.Serializers.WriteBool, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
			var getSchema = RdCall<Unit, string>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString);
			var rollbackTransaction = RdCall<Unit, Unit>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
			var rollbackTransactionToSavepoint = RdCall<string, Unit>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
			var commitCurrentTransaction = RdCall<Unit, Unit>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
			var setSavepoint = RdCall<string, Unit>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
			var checkIfValid = RdCall<Unit, bool>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, JetBrains.Rd.Impl.Serializers.ReadBool, JetBrains.Rd.Impl.Serializers.WriteBool);
			// The statement signals are read in the order basic, prepared, callable. The two
			// with-params signals share one type, so a swapped order would compile but cross them
			// over.
			var createBasicStatement = RdSignal<RdBasicStatementInitialState>.Read(ctx, reader, RdBasicStatementInitialState.Read, RdBasicStatementInitialState.Write);
			var createPreparedStatement = RdSignal<RdStatementWithParamsInitialState>.Read(ctx, reader, RdStatementWithParamsInitialState.Read, RdStatementWithParamsInitialState.Write);
			var createCallableStatement = RdSignal<RdStatementWithParamsInitialState>.Read(ctx, reader, RdStatementWithParamsInitialState.Read, RdStatementWithParamsInitialState.Write);
			// Close is read last, so Write must also put it last.
			var close = RdSignal<Unit>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
			// Going through the private constructor applies the null checks, the Async flag and
			// BindableChildren registration to deserialized connections as well.
			var _result = new RdConnection(metadata, setCatalog, setIsolationLevel, setResultSetHoldability, setAutoCommit, getSchema, rollbackTransaction, rollbackTransactionToSavepoint, commitCurrentTransaction, setSavepoint, checkIfValid, createBasicStatement, createPreparedStatement, createCallableStatement, close).WithId(_id);
			return _result;
		};
		
		public static CtxWriteDelegate<RdConnection> Write = (ctx, writer, value) =>
		{
			// Writes the id first and then each child in exactly the order Read consumes them, so
			// any change here must be made in Read as well.
			value.RdId.Write(writer);
			// Write uses the private fields because the child serializers take the concrete Rd
			// types, not the public interfaces.
			RdProperty<RdDatabaseMetadata>.Write(ctx, writer, value._Metadata);
			RdCall<string, Unit>.Write(ctx, writer, value._SetCatalog);
			RdCall<int, Unit>.Write(ctx, writer, value._SetIsolationLevel);
			RdCall<int, Unit>.Write(ctx, writer, value._SetResultSetHoldability);
			RdCall<bool, Unit>.Write(ctx, writer, value._SetAutoCommit);
			RdCall<Unit, string>.Write(ctx, writer, value._GetSchema);
			RdCall<Unit, Unit>.Write(ctx, writer, value._RollbackTransaction);
			RdCall<string, Unit>.Write(ctx, writer, value._RollbackTransactionToSavepoint);
			RdCall<Unit, Unit>.Write(ctx, writer, value._CommitCurrentTransaction);
			RdCall<string, Unit>.Write(ctx, writer, value._SetSavepoint);
			RdCall<Unit, bool>.Write(ctx, writer, value._CheckIfValid);
			RdSignal<RdBasicStatementInitialState>.Write(ctx, writer, value._CreateBasicStatement);
			RdSignal<RdStatementWithParamsInitialState>.Write(ctx, writer, value._CreatePreparedStatement);
			RdSignal<RdStatementWithParamsInitialState>.Write(ctx, writer, value._CreateCallableStatement);
			RdSignal<Unit>.Write(ctx, writer, value._Close);
		};
		//pretty print
		public override void Print(PrettyPrinter printer)
		{
			// Prints one labelled line per child inside an indent block, listing the children in
			// the same order the serializers use.
			printer.Println("RdConnection (");
			using (printer.IndentCookie())
			{
				printer.Print("metadata = "); _Metadata.PrintEx(printer); printer.Println();
				printer.Print("setCatalog = "); _SetCatalog.PrintEx(printer); printer.Println();
				printer.Print("setIsolationLevel = "); _SetIsolationLevel.PrintEx(printer); printer.Println();
				printer.Print("setResultSetHoldability = "); _SetResultSetHoldability.PrintEx(printer); printer.Println();
				printer.Print("setAutoCommit = "); _SetAutoCommit.PrintEx(printer); printer.Println();
				printer.Print("getSchema = "); _GetSchema.PrintEx(printer); printer.Println();
				printer.Print("rollbackTransaction = "); _RollbackTransaction.PrintEx(printer); printer.Println();
				printer.Print("rollbackTransactionToSavepoint = "); _RollbackTransactionToSavepoint.PrintEx(printer); printer.Println();
				printer.Print("commitCurrentTransaction = "); _CommitCurrentTransaction.PrintEx(printer); printer.Println();
				printer.Print("setSavepoint = "); _SetSavepoint.PrintEx(printer); printer.Println();
				printer.Print("checkIfValid = "); _CheckIfValid.PrintEx(printer); printer.Println();
				printer.Print("createBasicStatement = "); _CreateBasicStatement.PrintEx(printer); printer.Println();
				printer.Print("createPreparedStatement = "); _CreatePreparedStatement.PrintEx(printer); printer.Println();
				printer.Print("createCallableStatement = "); _CreateCallableStatement.PrintEx(printer); printer.Println();
				printer.Print("close = "); _Close.PrintEx(printer); printer.Println();
			}
			// The closing parenthesis is printed without a newline, so whatever the caller prints
			// next can follow on the same line.
			printer.Print(")");
		}
		//toString
		public override string ToString()
		{
			// ToString reuses Print through a single-line printer, so the string form and the
			// printed form always show the same children.
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}
	}
}
