/*
 * Describes, for the JetBrains Rd protocol, a statement that runs plain SQL text. Four remote
 * calls take the SQL as a string, or as an array for a batch, and sit beside the eleven common
 * endpoints handed to RdStatement. An instance is built either with fresh endpoints by the public
 * constructor or from a stream by Read. Read takes the endpoints in the exact order Write emits
 * them and then restores the entity id. Every owned endpoint is registered as a named bindable
 * child, so binding the statement binds all of them together, and Print and ToString render the
 * whole set for diagnostics.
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
	/// <p>A statement without parameters.</p>
	/// </summary>
	public sealed class RdBasicStatement : RdStatement
	{
		//fields
		[NotNull] private readonly RdCall<string, RdExecutionResult> _Execute;
		/// <summary>
		/// Published as an IRdEndpoint, the handler-setting side of an RdCall, so code holding this
		/// statement answers requests rather than starting them; the request is the SQL text and
		/// the reply an RdExecutionResult.
		/// </summary>
		[NotNull] public IRdEndpoint<string, RdExecutionResult> Execute => _Execute;
		
		[NotNull] private readonly RdCall<string, RdResultSetInitialState> _ExecuteQuery;
		/// <summary>
		/// Takes SQL text and answers with an RdResultSetInitialState, the state the opened result
		/// set starts from.
		/// </summary>
		[NotNull] public IRdEndpoint<string, RdResultSetInitialState> ExecuteQuery => _ExecuteQuery;
		
		[NotNull] private readonly RdCall<string, int> _ExecuteUpdate;
		/// <summary>
		/// Answers with a bare int, carried by the standard Rd int serializers in both the
		/// constructor and Read.
		/// </summary>
		[NotNull] public IRdEndpoint<string, int> ExecuteUpdate => _ExecuteUpdate;
		
		[NotNull] private readonly RdCall<string[], RdExecuteBatchResult> _ExecuteBatch;
		/// <summary>
		/// The whole array of SQL strings travels as one request, encoded element by element by
		/// WriteStringArray, and a single RdExecuteBatchResult comes back for the batch.
		/// </summary>
		[NotNull] public IRdEndpoint<string[], RdExecuteBatchResult> ExecuteBatch => _ExecuteBatch;
		
		//initializer
		private RdBasicStatement([NotNull] RdCall<string, RdExecutionResult> execute, [NotNull] RdCall<string, RdResultSetInitialState> executeQuery, [NotNull] RdCall<string, int> executeUpdate, [NotNull] RdCall<string[], RdExecuteBatchResult> executeBatch, [NotNull] RdCall<Unit, RdExecutionResult> getNextResult, [NotNull] RdCall<Unit, int?> getResultSet, [NotNull] RdCall<Unit, int> getUpdateCount, [NotNull] RdCall<int, Unit> setFetchSize, [NotNull] RdCall<int, Unit> setFetchDirection, [NotNull] RdCall<int, Unit> setQueryTimeout, [NotNull] RdCall<int, Unit> setMaxRows, [NotNull] RdCall<int, Unit> setMaxFieldSize, [NotNull] RdCall<Unit, Unit> cancel, [NotNull] RdSignal<Unit> close, [NotNull] RdSignal<RdServerInformationMessage> infoMessage) : base(getNextResult, getResultSet, getUpdateCount, setFetchSize, setFetchDirection, setQueryTimeout, setMaxRows, setMaxFieldSize, cancel, close, infoMessage)
		{
			// Only the four endpoints this class owns are checked here; the other eleven were
			// already handed to the base constructor before this body runs.
			if (execute == null) throw new ArgumentNullException("execute");
			if (executeQuery == null) throw new ArgumentNullException("executeQuery");
			if (executeUpdate == null) throw new ArgumentNullException("executeUpdate");
			if (executeBatch == null) throw new ArgumentNullException("executeBatch");
			
			_Execute = execute;
			_ExecuteQuery = executeQuery;
			_ExecuteUpdate = executeUpdate;
			_ExecuteBatch = executeBatch;
			// Async lets these calls be used from threads other than the protocol scheduler's; the
			// inherited endpoints are not touched here.
			_Execute.Async = true;
			_ExecuteQuery.Async = true;
			_ExecuteUpdate.Async = true;
			_ExecuteBatch.Async = true;
			
			// The names are the keys under which each child is identified when the statement is
			// bound, so they must match the names the other side of the protocol uses; a renamed
			// key leaves that endpoint without a counterpart.
			BindableChildren.Add(new KeyValuePair<string, object>("execute", _Execute));
			BindableChildren.Add(new KeyValuePair<string, object>("executeQuery", _ExecuteQuery));
			BindableChildren.Add(new KeyValuePair<string, object>("executeUpdate", _ExecuteUpdate));
			BindableChildren.Add(new KeyValuePair<string, object>("executeBatch", _ExecuteBatch));
		}
		//primary ctor
		public RdBasicStatement() : this(
			new RdCall<string, RdExecutionResult>(JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString, RdExecutionResult.Read, RdExecutionResult.Write),
			new RdCall<string, RdResultSetInitialState>(JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString, RdResultSetInitialState.Read, RdResultSetInitialState.Write),
			new RdCall<string, int>(JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString, JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt),
			new RdCall<string[], RdExecuteBatchResult>(ReadStringArray, WriteStringArray, RdExecuteBatchResult.Read, RdExecuteBatchResult.Write),
			new RdCall<Unit, RdExecutionResult>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, RdExecutionResult.Read, RdExecutionResult.Write),
			new RdCall<Unit, int?>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, ReadIntNullable, WriteIntNullable),
			new RdCall<Unit, int>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt),
			new RdCall<int, Unit>(JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid),
			new RdCall<int, Unit>(JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid),
			new RdCall<int, Unit>(JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid),
			new RdCall<int, Unit>(JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid),
			new RdCall<int, Unit>(JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid),
			new RdCall<Unit, Unit>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid),
			new RdSignal<Unit>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid),
			new RdSignal<RdServerInformationMessage>(RdServerInformationMessage.Read, RdServerInformationMessage.Write)
			) {}
		//statics
		public static CtxReadDelegate<string[]> ReadStringArray = JetBrains.Rd.Impl.Serializers.ReadString.Array();
		/// <summary>
		/// Both array serializers are built once by lifting the string serializers with Array();
		/// static initializers run before any instance constructor, so the primary constructor and
		/// Read can both rely on them.
		/// </summary>
		public static CtxWriteDelegate<string[]> WriteStringArray = JetBrains.Rd.Impl.Serializers.WriteString.Array();
		
		/// <summary>
		/// Rebuilds a statement received from the other side: the RdId first, then fifteen
		/// endpoints, this class's four followed by the base's eleven, exactly as Write emits them;
		/// reading in another order would hand bytes to the wrong serializer.
		/// </summary>
		public static CtxReadDelegate<RdBasicStatement> Read = (ctx, reader) =>
		{
			var _id = RdId.Read(reader);
			var execute = RdCall<string, RdExecutionResult>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString, RdExecutionResult.Read, RdExecutionResult.Write);
			var executeQuery = RdCall<string, RdResultSetInitialState>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString, RdResultSetInitialState.Read, RdResultSetInitialState.Write);
			var executeUpdate = RdCall<string, int>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString, JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt);
			// Each RdCall.Read gets the same request and response serializers the primary
			// constructor uses, so a rebuilt endpoint encodes values the same way as a freshly
			// made one.
			var executeBatch = RdCall<string[], RdExecuteBatchResult>.Read(ctx, reader, ReadStringArray, WriteStringArray, RdExecuteBatchResult.Read, RdExecuteBatchResult.Write);
			var getNextResult = RdCall<Unit, RdExecutionResult>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, RdExecutionResult.Read, RdExecutionResult.Write);
			var getResultSet = RdCall<Unit, int?>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, ReadIntNullable, WriteIntNullable);
			var getUpdateCount = RdCall<Unit, int>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt);
			var setFetchSize = RdCall<int, Unit>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
			var setFetchDirection = RdCall<int, Unit>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
			var setQueryTimeout = RdCall<int, Unit>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
			var setMaxRows = RdCall<int, Unit>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
			var setMaxFieldSize = RdCall<int, Unit>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
			var cancel = RdCall<Unit, Unit>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
			// The signals read only one serializer pair because a signal carries a single value
			// one way and has no reply.
			var close = RdSignal<Unit>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
			var infoMessage = RdSignal<RdServerInformationMessage>.Read(ctx, reader, RdServerInformationMessage.Read, RdServerInformationMessage.Write);
			// The private constructor redoes the null checks, Async flags and child registration,
			// and WithId then gives the copy the identity read at the start, so it lines up with
			// the remote entity.
			var _result = new RdBasicStatement(execute, executeQuery, executeUpdate, executeBatch, getNextResult, getResultSet, getUpdateCount, setFetchSize, setFetchDirection, setQueryTimeout, setMaxRows, setMaxFieldSize, cancel, close, infoMessage).WithId(_id);
			return _result;
		};
		
		/// <summary>
		/// Mirror of Read: the id, then every endpoint in the same fifteen-slot order; an endpoint
		/// added or moved in one of the two must be added or moved identically in the other.
		/// </summary>
		public static CtxWriteDelegate<RdBasicStatement> Write = (ctx, writer, value) =>
		{
			value.RdId.Write(writer);
			RdCall<string, RdExecutionResult>.Write(ctx, writer, value._Execute);
			RdCall<string, RdResultSetInitialState>.Write(ctx, writer, value._ExecuteQuery);
			RdCall<string, int>.Write(ctx, writer, value._ExecuteUpdate);
			RdCall<string[], RdExecuteBatchResult>.Write(ctx, writer, value._ExecuteBatch);
			// These fields are not declared in this class but reached through the instance, which
			// keeps the base's share of the stream in the position Read expects.
			RdCall<Unit, RdExecutionResult>.Write(ctx, writer, value._GetNextResult);
			RdCall<Unit, int?>.Write(ctx, writer, value._GetResultSet);
			RdCall<Unit, int>.Write(ctx, writer, value._GetUpdateCount);
			RdCall<int, Unit>.Write(ctx, writer, value._SetFetchSize);
			RdCall<int, Unit>.Write(ctx, writer, value._SetFetchDirection);
			RdCall<int, Unit>.Write(ctx, writer, value._SetQueryTimeout);
			RdCall<int, Unit>.Write(ctx, writer, value._SetMaxRows);
			RdCall<int, Unit>.Write(ctx, writer, value._SetMaxFieldSize);
			RdCall<Unit, Unit>.Write(ctx, writer, value._Cancel);
			RdSignal<Unit>.Write(ctx, writer, value._Close);
			RdSignal<RdServerInformationMessage>.Write(ctx, writer, value._InfoMessage);
		};
		//pretty print
		public override void Print(PrettyPrinter printer)
		{
			// Prints a block listing every endpoint, the inherited ones included, one per line
			// under an indent; disposing the cookie from IndentCookie restores the previous
			// indent.
			printer.Println("RdBasicStatement (");
			using (printer.IndentCookie())
			{
				printer.Print("execute = "); _Execute.PrintEx(printer); printer.Println();
				printer.Print("executeQuery = "); _ExecuteQuery.PrintEx(printer); printer.Println();
				printer.Print("executeUpdate = "); _ExecuteUpdate.PrintEx(printer); printer.Println();
				printer.Print("executeBatch = "); _ExecuteBatch.PrintEx(printer); printer.Println();
				printer.Print("getNextResult = "); _GetNextResult.PrintEx(printer); printer.Println();
				printer.Print("getResultSet = "); _GetResultSet.PrintEx(printer); printer.Println();
				printer.Print("getUpdateCount = "); _GetUpdateCount.PrintEx(printer); printer.Println();
				printer.Print("setFetchSize = "); _SetFetchSize.PrintEx(printer); printer.Println();
				printer.Print("setFetchDirection = "); _SetFetchDirection.PrintEx(printer); printer.Println();
				printer.Print("setQueryTimeout = "); _SetQueryTimeout.PrintEx(printer); printer.Println();
				printer.Print("setMaxRows = "); _SetMaxRows.PrintEx(printer); printer.Println();
				printer.Print("setMaxFieldSize = "); _SetMaxFieldSize.PrintEx(printer); printer.Println();
				printer.Print("cancel = "); _Cancel.PrintEx(printer); printer.Println();
				printer.Print("close = "); _Close.PrintEx(printer); printer.Println();
				printer.Print("infoMessage = "); _InfoMessage.PrintEx(printer); printer.Println();
			}
			// The closing parenthesis is printed without a newline, so the caller decides what
			// follows it.
			printer.Print(")");
		}
		//toString
		public override string ToString()
		{
			// ToString reuses Print with a single-line printer, giving the same field list on one
			// line.
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}
	}
}
