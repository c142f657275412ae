/*
 * Describes, for the JetBrains Rd protocol, a call of a procedure with in and out parameters. Its
 * execute calls carry no SQL text, since their request type is Unit. Parameters travel apart from
 * them: a list of parameter initial states arrives over the CreateParameters signal, while
 * parameter metadata and out values are fetched by their own calls. The eleven common endpoints
 * are handed to RdStatement. Read rebuilds all seventeen endpoints from a stream in the exact
 * order Write emits them and then restores the entity id. Each owned endpoint is registered as a
 * named child, so it binds together with the statement.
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
	/// <p>A call of a procedure, with in and out parameters.</p>
	/// </summary>
	public sealed class RdCallableStatement : RdStatement
	{
		//fields
		[NotNull] private readonly RdCall<Unit, RdExecutionResult> _ExecutePrepared;
		/// <summary>
		/// Published as an IRdEndpoint so holders of the statement answer the call; with a Unit
		/// request no statement text arrives with it, and the reply is an RdExecutionResult.
		/// </summary>
		[NotNull] public IRdEndpoint<Unit, RdExecutionResult> ExecutePrepared => _ExecutePrepared;
		
		[NotNull] private readonly RdCall<Unit, RdResultSetInitialState> _ExecutePreparedQuery;
		/// <summary>
		/// Query variant of the same call, again with no request payload, answering with the
		/// RdResultSetInitialState of the opened result set.
		/// </summary>
		[NotNull] public IRdEndpoint<Unit, RdResultSetInitialState> ExecutePreparedQuery => _ExecutePreparedQuery;
		
		[NotNull] private readonly RdCall<Unit, int> _ExecutePreparedUpdate;
		/// <summary>
		/// Update variant answering with a bare int carried by the standard Rd int serializers.
		/// </summary>
		[NotNull] public IRdEndpoint<Unit, int> ExecutePreparedUpdate => _ExecutePreparedUpdate;
		
		[NotNull] private readonly RdCall<Unit, List<RdStatementParameterMetadata>> _GetParameterMetadata;
		/// <summary>
		/// Answers with a list of RdStatementParameterMetadata, encoded element by element by the
		/// list serializers declared below.
		/// </summary>
		[NotNull] public IRdEndpoint<Unit, List<RdStatementParameterMetadata>> GetParameterMetadata => _GetParameterMetadata;
		
		[NotNull] private readonly RdSignal<List<RdStatementParameterInitialState>> _CreateParameters;
		/// <summary>
		/// A one-way signal rather than a call: exposed as ISource, so holders can only subscribe
		/// to incoming lists of parameter initial states, and nothing is returned to the sender.
		/// </summary>
		[NotNull] public ISource<List<RdStatementParameterInitialState>> CreateParameters => _CreateParameters;
		
		[NotNull] private readonly RdCall<Unit, List<RdGetValueResponse>> _GetOutValues;
		/// <summary>
		/// Returns a list of RdGetValueResponse entries, read and written by the list serializers
		/// declared below; the request carries no data.
		/// </summary>
		[NotNull] public IRdEndpoint<Unit, List<RdGetValueResponse>> GetOutValues => _GetOutValues;
		
		//initializer
		private RdCallableStatement([NotNull] RdCall<Unit, RdExecutionResult> executePrepared, [NotNull] RdCall<Unit, RdResultSetInitialState> executePreparedQuery, [NotNull] RdCall<Unit, int> executePreparedUpdate, [NotNull] RdCall<Unit, List<RdStatementParameterMetadata>> getParameterMetadata, [NotNull] RdSignal<List<RdStatementParameterInitialState>> createParameters, [NotNull] RdCall<Unit, List<RdGetValueResponse>> getOutValues, [NotNull] RdCall<Unit, RdExecutionResult> getNextResult, [NotNull] RdCall<Unit, int?> getResultSet, [NotNull] RdCall<Unit, int> getUpdateCount, [NotNull] RdCall<int, Unit> setFetchSize, [NotNull] RdCall<int, Unit> setFetchDirection, [NotNull] RdCall<int, Unit> setQueryTimeout, [NotNull] RdCall<int, Unit> setMaxRows, [NotNull] RdCall<int, Unit> setMaxFieldSize, [NotNull] RdCall<Unit, Unit> cancel, [NotNull] RdSignal<Unit> close, [NotNull] RdSignal<RdServerInformationMessage> infoMessage) : base(getNextResult, getResultSet, getUpdateCount, setFetchSize, setFetchDirection, setQueryTimeout, setMaxRows, setMaxFieldSize, cancel, close, infoMessage)
		{
			// Only the six endpoints this class owns are checked here; the other eleven were
			// already handed to the base constructor before this body runs.
			if (executePrepared == null) throw new ArgumentNullException("executePrepared");
			if (executePreparedQuery == null) throw new ArgumentNullException("executePreparedQuery");
			if (executePreparedUpdate == null) throw new ArgumentNullException("executePreparedUpdate");
			if (getParameterMetadata == null) throw new ArgumentNullException("getParameterMetadata");
			if (createParameters == null) throw new ArgumentNullException("createParameters");
			if (getOutValues == null) throw new ArgumentNullException("getOutValues");
			
			// The fields are stored first because both the Async flags and the child registration
			// below work on the stored endpoints.
			_ExecutePrepared = executePrepared;
			_ExecutePreparedQuery = executePreparedQuery;
			_ExecutePreparedUpdate = executePreparedUpdate;
			_GetParameterMetadata = getParameterMetadata;
			_CreateParameters = createParameters;
			_GetOutValues = getOutValues;
			// Async is set on all six owned endpoints, the CreateParameters signal included, so
			// each can be used from threads other than the protocol scheduler's.
			_ExecutePrepared.Async = true;
			_ExecutePreparedQuery.Async = true;
			_ExecutePreparedUpdate.Async = true;
			_GetParameterMetadata.Async = true;
			_CreateParameters.Async = true;
			_GetOutValues.Async = true;
			
			// The names are the keys under which each child is identified when the statement is
			// bound, so they must match the names the other side uses; a renamed key leaves that
			// endpoint without a counterpart.
			BindableChildren.Add(new KeyValuePair<string, object>("executePrepared", _ExecutePrepared));
			BindableChildren.Add(new KeyValuePair<string, object>("executePreparedQuery", _ExecutePreparedQuery));
			BindableChildren.Add(new KeyValuePair<string, object>("executePreparedUpdate", _ExecutePreparedUpdate));
			BindableChildren.Add(new KeyValuePair<string, object>("getParameterMetadata", _GetParameterMetadata));
			BindableChildren.Add(new KeyValuePair<string, object>("createParameters", _CreateParameters));
			BindableChildren.Add(new KeyValuePair<string, object>("getOutValues", _GetOutValues));
		}
		//primary ctor
		public RdCallableStatement() : this(
			new RdCall<Unit, RdExecutionResult>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, RdExecutionResult.Read, RdExecutionResult.Write),
			new RdCall<Unit, RdResultSetInitialState>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, RdResultSetInitialState.Read, RdResultSetInitialState.Write),
			new RdCall<Unit, int>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt),
			new RdCall<Unit, List<RdStatementParameterMetadata>>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, ReadRdStatementParameterMetadataList, WriteRdStatementParameterMetadataList),
			new RdSignal<List<RdStatementParameterInitialState>>(ReadRdStatementParameterInitialStateList, WriteRdStatementParameterInitialStateList),
			new RdCall<Unit, List<RdGetValueResponse>>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, ReadRdGetValueResponseList, WriteRdGetValueResponseList),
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
		public static CtxReadDelegate<List<RdStatementParameterMetadata>> ReadRdStatementParameterMetadataList = RdStatementParameterMetadata.Read.List();
		/// <summary>
		/// Each list serializer is built once by lifting the element type's Read or Write with
		/// List(); static initializers run before any instance constructor, so the primary
		/// constructor can pass them in.
		/// </summary>
		public static CtxWriteDelegate<List<RdStatementParameterMetadata>> WriteRdStatementParameterMetadataList = RdStatementParameterMetadata.Write.List();
		public static CtxReadDelegate<List<RdStatementParameterInitialState>> ReadRdStatementParameterInitialStateList = RdStatementParameterInitialState.Read.List();
		public static CtxWriteDelegate<List<RdStatementParameterInitialState>> WriteRdStatementParameterInitialStateList = RdStatementParameterInitialState.Write.List();
		public static CtxReadDelegate<List<RdGetValueResponse>> ReadRdGetValueResponseList = RdGetValueResponse.Read.List();
		public static CtxWriteDelegate<List<RdGetValueResponse>> WriteRdGetValueResponseList = RdGetValueResponse.Write.List();
		
		/// <summary>
		/// Rebuilds a callable statement from the stream: the RdId first, then this class's six
		/// endpoints, then the base's eleven, exactly as Write emits them; any other order would
		/// hand bytes to the wrong serializer.
		/// </summary>
		public static CtxReadDelegate<RdCallableStatement> Read = (ctx, reader) =>
		{
			var _id = RdId.Read(reader);
			// The request side uses the void serializers, matching the Unit request, so no bytes
			// of payload are expected when the call is made.
			var executePrepared = RdCall<Unit, RdExecutionResult>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, RdExecutionResult.Read, RdExecutionResult.Write);
			var executePreparedQuery = RdCall<Unit, RdResultSetInitialState>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, RdResultSetInitialState.Read, RdResultSetInitialState.Write);
			var executePreparedUpdate = RdCall<Unit, int>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt);
			// Must use the same list serializers as the primary constructor, or a rebuilt endpoint
			// would encode metadata differently from a fresh one.
			var getParameterMetadata = RdCall<Unit, List<RdStatementParameterMetadata>>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, ReadRdStatementParameterMetadataList, WriteRdStatementParameterMetadataList);
			// The signal reads only one serializer pair because a signal carries a single value
			// one way and has no reply.
			var createParameters = RdSignal<List<RdStatementParameterInitialState>>.Read(ctx, reader, ReadRdStatementParameterInitialStateList, WriteRdStatementParameterInitialStateList);
			// Last of this class's own endpoints; the base's endpoints follow from here in their
			// fixed order.
			var getOutValues = RdCall<Unit, List<RdGetValueResponse>>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, ReadRdGetValueResponseList, WriteRdGetValueResponseList);
			var getNextResult = RdCall<Unit, RdExecutionResult>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, RdExecutionResult.Read, RdExecutionResult.Write);
			var getResultSet = RdCall<Unit, int?>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, ReadIntNullable, WriteIntNullable);
			var getUpdateCount = RdCall<Unit, int>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt);
			var setFetchSize = RdCall<int, Unit>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
			var setFetchDirection = RdCall<int, Unit>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
			var setQueryTimeout = RdCall<int, Unit>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
			var setMaxRows = RdCall<int, Unit>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
			var setMaxFieldSize = RdCall<int, Unit>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
			// Both sides of cancel use the void serializers, so the call carries no data either
			// way and only its completion matters.
			var cancel = RdCall<Unit, Unit>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
			var close = RdSignal<Unit>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
			// The infoMessage signal is read last, matching its position as the final entry
			// written by Write.
			var infoMessage = RdSignal<RdServerInformationMessage>.Read(ctx, reader, RdServerInformationMessage.Read, RdServerInformationMessage.Write);
			// The private constructor redoes the null checks, Async flags and child registration,
			// and WithId then gives the copy the identity read at the start, so it lines up with
			// the remote entity.
			var _result = new RdCallableStatement(executePrepared, executePreparedQuery, executePreparedUpdate, getParameterMetadata, createParameters, getOutValues, getNextResult, getResultSet, getUpdateCount, setFetchSize, setFetchDirection, setQueryTimeout, setMaxRows, setMaxFieldSize, cancel, close, infoMessage).WithId(_id);
			return _result;
		};
		
		/// <summary>
		/// Mirror of Read: the id, then the seventeen endpoints in the same order; an endpoint
		/// added or moved in one of the two must be added or moved identically in the other.
		/// </summary>
		public static CtxWriteDelegate<RdCallableStatement> Write = (ctx, writer, value) =>
		{
			value.RdId.Write(writer);
			RdCall<Unit, RdExecutionResult>.Write(ctx, writer, value._ExecutePrepared);
			RdCall<Unit, RdResultSetInitialState>.Write(ctx, writer, value._ExecutePreparedQuery);
			RdCall<Unit, int>.Write(ctx, writer, value._ExecutePreparedUpdate);
			RdCall<Unit, List<RdStatementParameterMetadata>>.Write(ctx, writer, value._GetParameterMetadata);
			// The signal is written in the fifth slot, between the metadata call and the
			// out-values call, which is where Read expects it.
			RdSignal<List<RdStatementParameterInitialState>>.Write(ctx, writer, value._CreateParameters);
			RdCall<Unit, List<RdGetValueResponse>>.Write(ctx, writer, value._GetOutValues);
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
			// The final entry; Read stops after the matching signal, so anything written after
			// this line would be left unread in the stream.
			RdSignal<RdServerInformationMessage>.Write(ctx, writer, value._InfoMessage);
		};
		//pretty print
		public override void Print(PrettyPrinter printer)
		{
			// Prints a block listing every endpoint, the inherited ones included, one per line
			// under an indent; disposing the cookie from IndentCookie restores the previous
			// indent.
			printer.Println("RdCallableStatement (");
			using (printer.IndentCookie())
			{
				printer.Print("executePrepared = "); _ExecutePrepared.PrintEx(printer); printer.Println();
				printer.Print("executePreparedQuery = "); _ExecutePreparedQuery.PrintEx(printer); printer.Println();
				printer.Print("executePreparedUpdate = "); _ExecutePreparedUpdate.PrintEx(printer); printer.Println();
				printer.Print("getParameterMetadata = "); _GetParameterMetadata.PrintEx(printer); printer.Println();
				printer.Print("createParameters = "); _CreateParameters.PrintEx(printer); printer.Println();
				printer.Print("getOutValues = "); _GetOutValues.PrintEx(printer); printer.Println();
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
			// ToString reuses Print with a single-line printer, giving the same seventeen-entry
			// listing on one line.
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}
	}
}
