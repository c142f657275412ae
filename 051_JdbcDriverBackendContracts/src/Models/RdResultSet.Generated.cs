/*
 * Describes an open, remotely controlled result set as an Rd object made of two synchronized
 * properties, a set of signals and a few calls. Metadata holds the column descriptions and
 * FetchWindow an optional RdFetchWindow. Cursor moves, fetch settings, refresh and close are
 * signals with no reply, while BeforeFirst, AfterLast and the row insert, update and delete
 * requests are calls whose replies the caller can await. The public constructor builds fresh
 * members, and Read rebuilds them with the sender's id. Write emits the id and all seventeen
 * members in one fixed order shared with Read, Print and the constructor.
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
	/// <p>An open result set.</p>
	/// </summary>
	public sealed class RdResultSet : RdBindableBase
	{
		//fields
		[NotNull] private readonly RdProperty<RdResultSetColumnMetadata[]> _Metadata;
		/// <summary>
		/// Metadata is a property, not a call: its current value is kept on both sides, and viewers
		/// can react when it changes.
		/// </summary>
		[NotNull] public IViewableProperty<RdResultSetColumnMetadata[]> Metadata => _Metadata;
		
		[NotNull] private readonly RdProperty<RdFetchWindow?> _FetchWindow;
		/// <summary>
		/// Declared nullable and paired with ValueCanBeNull in the constructor, so a null window is
		/// a valid state of this property.
		/// </summary>
		[NotNull] public IViewableProperty<RdFetchWindow?> FetchWindow => _FetchWindow;
		
		[NotNull] private readonly RdSignal<Unit> _RefreshRow;
		/// <summary>
		/// A Unit signal carries no data; firing it is the whole message, and no reply comes back.
		/// </summary>
		[NotNull] public ISource<Unit> RefreshRow => _RefreshRow;
		
		[NotNull] private readonly RdSignal<Unit> _Next;
		/// <summary>
		/// Next, Previous, First and Last are signals too, so the sender learns nothing about the
		/// outcome of the move from the signal itself.
		/// </summary>
		[NotNull] public ISource<Unit> Next => _Next;
		
		[NotNull] private readonly RdSignal<Unit> _Previous;
		[NotNull] public ISource<Unit> Previous => _Previous;
		
		[NotNull] private readonly RdSignal<Unit> _First;
		[NotNull] public ISource<Unit> First => _First;
		
		[NotNull] private readonly RdSignal<Unit> _Last;
		[NotNull] public ISource<Unit> Last => _Last;
		
		[NotNull] private readonly RdCall<Unit, Unit> _BeforeFirst;
		/// <summary>
		/// BeforeFirst and AfterLast are Unit-to-Unit calls rather than signals, so the caller gets
		/// a reply it can wait on once the other side has handled the request.
		/// </summary>
		[NotNull] public IRdEndpoint<Unit, Unit> BeforeFirst => _BeforeFirst;
		
		[NotNull] private readonly RdCall<Unit, Unit> _AfterLast;
		[NotNull] public IRdEndpoint<Unit, Unit> AfterLast => _AfterLast;
		
		[NotNull] private readonly RdSignal<int> _Relative;
		/// <summary>
		/// Relative and Absolute each carry a single int, serialized with the library's int reader
		/// and writer.
		/// </summary>
		[NotNull] public ISource<int> Relative => _Relative;
		
		[NotNull] private readonly RdSignal<int> _Absolute;
		[NotNull] public ISource<int> Absolute => _Absolute;
		
		[NotNull] private readonly RdSignal<int> _SetFetchSize;
		/// <summary>
		/// Fetch size and direction are int signals here, whereas the statement model declares its
		/// matching members as int-to-Unit calls that reply.
		/// </summary>
		[NotNull] public ISource<int> SetFetchSize => _SetFetchSize;
		
		[NotNull] private readonly RdSignal<int> _SetFetchDirection;
		[NotNull] public ISource<int> SetFetchDirection => _SetFetchDirection;
		
		[NotNull] private readonly RdCall<RdInsertRowRequest, Unit> _InsertRow;
		/// <summary>
		/// Row changes are calls that take request objects and reply with Unit, so the caller can
		/// await each insert, update or delete.
		/// </summary>
		[NotNull] public IRdEndpoint<RdInsertRowRequest, Unit> InsertRow => _InsertRow;
		
		[NotNull] private readonly RdCall<RdUpdateRowRequest, Unit> _UpdateRow;
		[NotNull] public IRdEndpoint<RdUpdateRowRequest, Unit> UpdateRow => _UpdateRow;
		
		[NotNull] private readonly RdCall<RdDeleteRowRequest, Unit> _DeleteRow;
		[NotNull] public IRdEndpoint<RdDeleteRowRequest, Unit> DeleteRow => _DeleteRow;
		
		[NotNull] private readonly RdSignal<Unit> _Close;
		/// <summary>
		/// Close is a Unit signal, the same shape as the statement model's close.
		/// </summary>
		[NotNull] public ISource<Unit> Close => _Close;
		
		//initializer
		private RdResultSet([NotNull] RdProperty<RdResultSetColumnMetadata[]> metadata, [NotNull] RdProperty<RdFetchWindow?> fetchWindow, [NotNull] RdSignal<Unit> refreshRow, [NotNull] RdSignal<Unit> next, [NotNull] RdSignal<Unit> previous, [NotNull] RdSignal<Unit> first, [NotNull] RdSignal<Unit> last, [NotNull] RdCall<Unit, Unit> beforeFirst, [NotNull] RdCall<Unit, Unit> afterLast, [NotNull] RdSignal<int> relative, [NotNull] RdSignal<int> absolute, [NotNull] RdSignal<int> setFetchSize, [NotNull] RdSignal<int> setFetchDirection, [NotNull] RdCall<RdInsertRowRequest, Unit> insertRow, [NotNull] RdCall<RdUpdateRowRequest, Unit> updateRow, [NotNull] RdCall<RdDeleteRowRequest, Unit> deleteRow, [NotNull] RdSignal<Unit> close)
		{
			// Every member is required; a null argument fails at once with that parameter's name.
			if (metadata == null) throw new ArgumentNullException("metadata");
			if (fetchWindow == null) throw new ArgumentNullException("fetchWindow");
			if (refreshRow == null) throw new ArgumentNullException("refreshRow");
			if (next == null) throw new ArgumentNullException("next");
			if (previous == null) throw new ArgumentNullException("previous");
			if (first == null) throw new ArgumentNullException("first");
			if (last == null) throw new ArgumentNullException("last");
			if (beforeFirst == null) throw new ArgumentNullException("beforeFirst");
			if (afterLast == null) throw new ArgumentNullException("afterLast");
			if (relative == null) throw new ArgumentNullException("relative");
			if (absolute == null) throw new ArgumentNullException("absolute");
			if (setFetchSize == null) throw new ArgumentNullException("setFetchSize");
			if (setFetchDirection == null) throw new ArgumentNullException("setFetchDirection");
			if (insertRow == null) throw new ArgumentNullException("insertRow");
			if (updateRow == null) throw new ArgumentNullException("updateRow");
			if (deleteRow == null) throw new ArgumentNullException("deleteRow");
			if (close == null) throw new ArgumentNullException("close");
			
			// Fields are assigned before the flags and the child registration below, because both
			// steps use them.
			_Metadata = metadata;
			_FetchWindow = fetchWindow;
			_RefreshRow = refreshRow;
			_Next = next;
			_Previous = previous;
			_First = first;
			_Last = last;
			_BeforeFirst = beforeFirst;
			_AfterLast = afterLast;
			_Relative = relative;
			_Absolute = absolute;
			_SetFetchSize = setFetchSize;
			_SetFetchDirection = setFetchDirection;
			_InsertRow = insertRow;
			_UpdateRow = updateRow;
			_DeleteRow = deleteRow;
			_Close = close;
			// Every member is flagged Async so it can be used off the protocol's scheduler thread;
			// give any new member the same flag.
			_Metadata.Async = true;
			// Lets the property hold the null that ReadRdFetchWindowNullable can produce. The
			// Metadata property has no such flag, since its array is written without a null
			// marker.
			_FetchWindow.ValueCanBeNull = true;
			_FetchWindow.Async = true;
			_RefreshRow.Async = true;
			_Next.Async = true;
			_Previous.Async = true;
			_First.Async = true;
			_Last.Async = true;
			_BeforeFirst.Async = true;
			_AfterLast.Async = true;
			_Relative.Async = true;
			_Absolute.Async = true;
			_SetFetchSize.Async = true;
			_SetFetchDirection.Async = true;
			_InsertRow.Async = true;
			_UpdateRow.Async = true;
			_DeleteRow.Async = true;
			_Close.Async = true;
			
			// The string keys name each child when the result set is bound, so they must match the
			// names the peer uses for the same members.
			BindableChildren.Add(new KeyValuePair<string, object>("metadata", _Metadata));
			BindableChildren.Add(new KeyValuePair<string, object>("fetchWindow", _FetchWindow));
			BindableChildren.Add(new KeyValuePair<string, object>("refreshRow", _RefreshRow));
			BindableChildren.Add(new KeyValuePair<string, object>("next", _Next));
			BindableChildren.Add(new KeyValuePair<string, object>("previous", _Previous));
			BindableChildren.Add(new KeyValuePair<string, object>("first", _First));
			BindableChildren.Add(new KeyValuePair<string, object>("last", _Last));
			BindableChildren.Add(new KeyValuePair<string, object>("beforeFirst", _BeforeFirst));
			BindableChildren.Add(new KeyValuePair<string, object>("afterLast", _AfterLast));
			BindableChildren.Add(new KeyValuePair<string, object>("relative", _Relative));
			BindableChildren.Add(new KeyValuePair<string, object>("absolute", _Absolute));
			BindableChildren.Add(new KeyValuePair<string, object>("setFetchSize", _SetFetchSize));
			BindableChildren.Add(new KeyValuePair<string, object>("setFetchDirection", _SetFetchDirection));
			BindableChildren.Add(new KeyValuePair<string, object>("insertRow", _InsertRow));
			BindableChildren.Add(new KeyValuePair<string, object>("updateRow", _UpdateRow));
			BindableChildren.Add(new KeyValuePair<string, object>("deleteRow", _DeleteRow));
			BindableChildren.Add(new KeyValuePair<string, object>("close", _Close));
		}
		//primary ctor
		public RdResultSet() : this(
			new RdProperty<RdResultSetColumnMetadata[]>(ReadRdResultSetColumnMetadataArray, WriteRdResultSetColumnMetadataArray),
			new RdProperty<RdFetchWindow?>(ReadRdFetchWindowNullable, WriteRdFetchWindowNullable),
			new RdSignal<Unit>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid),
			new RdSignal<Unit>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid),
			new RdSignal<Unit>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid),
			new RdSignal<Unit>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid),
			new RdSignal<Unit>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid),
			new RdCall<Unit, Unit>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid),
			new RdCall<Unit, Unit>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid),
			new RdSignal<int>(JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt),
			new RdSignal<int>(JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt),
			new RdSignal<int>(JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt),
			new RdSignal<int>(JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt),
			new RdCall<RdInsertRowRequest, Unit>(RdInsertRowRequest.Read, RdInsertRowRequest.Write, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid),
			new RdCall<RdUpdateRowRequest, Unit>(RdUpdateRowRequest.Read, RdUpdateRowRequest.Write, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid),
			new RdCall<RdDeleteRowRequest, Unit>(RdDeleteRowRequest.Read, RdDeleteRowRequest.Write, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid),
			new RdSignal<Unit>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid)
			) {}
		//statics
		public static CtxReadDelegate<RdResultSetColumnMetadata[]> ReadRdResultSetColumnMetadataArray = RdResultSetColumnMetadata.Read.Array();
		/// <summary>
		/// The metadata array delegates carry no null marker for the array itself. The FetchWindow
		/// delegates below add one through NullableClass.
		/// </summary>
		public static CtxWriteDelegate<RdResultSetColumnMetadata[]> WriteRdResultSetColumnMetadataArray = RdResultSetColumnMetadata.Write.Array();
		public static CtxReadDelegate<RdFetchWindow?> ReadRdFetchWindowNullable = RdFetchWindow.Read.NullableClass();
		public static CtxWriteDelegate<RdFetchWindow?> WriteRdFetchWindowNullable = RdFetchWindow.Write.NullableClass();
		
		/// <summary>
		/// Rebuilds a result set from the stream: the id first, then all seventeen members in
		/// exactly the order Write emits them.
		/// </summary>
		public static CtxReadDelegate<RdResultSet> Read = (ctx, reader) =>
		{
			// The id is read before any member and attached with WithId at the end, so the rebuilt
			// object keeps the sender's identity.
			var _id = RdId.Read(reader);
			var metadata = RdProperty<RdResultSetColumnMetadata[]>.Read(ctx, reader, ReadRdResultSetColumnMetadataArray, WriteRdResultSetColumnMetadataArray);
			// Reuses the same nullable serializers as the public constructor, so both ways of
			// building the property agree on the payload format.
			var fetchWindow = RdProperty<RdFetchWindow?>.Read(ctx, reader, ReadRdFetchWindowNullable, WriteRdFetchWindowNullable);
			var refreshRow = RdSignal<Unit>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
			var next = RdSignal<Unit>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
			var previous = RdSignal<Unit>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
			var first = RdSignal<Unit>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
			var last = RdSignal<Unit>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
			var beforeFirst = RdCall<Unit, Unit>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
			var afterLast = RdCall<Unit, Unit>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
			var relative = RdSignal<int>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt);
			var absolute = RdSignal<int>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt);
			var setFetchSize = RdSignal<int>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt);
			var setFetchDirection = RdSignal<int>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt);
			// Request payloads are read and written with the request types' own static delegates;
			// replies are Unit.
			var insertRow = RdCall<RdInsertRowRequest, Unit>.Read(ctx, reader, RdInsertRowRequest.Read, RdInsertRowRequest.Write, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
			var updateRow = RdCall<RdUpdateRowRequest, Unit>.Read(ctx, reader, RdUpdateRowRequest.Read, RdUpdateRowRequest.Write, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
			var deleteRow = RdCall<RdDeleteRowRequest, Unit>.Read(ctx, reader, RdDeleteRowRequest.Read, RdDeleteRowRequest.Write, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
			var close = RdSignal<Unit>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
			// Argument order must match the private constructor's parameter list exactly, because
			// many members share a type and a swap would not be caught at compile time.
			var _result = new RdResultSet(metadata, fetchWindow, refreshRow, next, previous, first, last, beforeFirst, afterLast, relative, absolute, setFetchSize, setFetchDirection, insertRow, updateRow, deleteRow, close).WithId(_id);
			return _result;
		};
		
		/// <summary>
		/// Writes the id and each member in the order Read consumes them. Adding or moving a member
		/// requires the same change in Read, both constructors and Print.
		/// </summary>
		public static CtxWriteDelegate<RdResultSet> Write = (ctx, writer, value) =>
		{
			value.RdId.Write(writer);
			RdProperty<RdResultSetColumnMetadata[]>.Write(ctx, writer, value._Metadata);
			RdProperty<RdFetchWindow?>.Write(ctx, writer, value._FetchWindow);
			RdSignal<Unit>.Write(ctx, writer, value._RefreshRow);
			RdSignal<Unit>.Write(ctx, writer, value._Next);
			RdSignal<Unit>.Write(ctx, writer, value._Previous);
			RdSignal<Unit>.Write(ctx, writer, value._First);
			RdSignal<Unit>.Write(ctx, writer, value._Last);
			RdCall<Unit, Unit>.Write(ctx, writer, value._BeforeFirst);
			RdCall<Unit, Unit>.Write(ctx, writer, value._AfterLast);
			RdSignal<int>.Write(ctx, writer, value._Relative);
			RdSignal<int>.Write(ctx, writer, value._Absolute);
			RdSignal<int>.Write(ctx, writer, value._SetFetchSize);
			RdSignal<int>.Write(ctx, writer, value._SetFetchDirection);
			RdCall<RdInsertRowRequest, Unit>.Write(ctx, writer, value._InsertRow);
			RdCall<RdUpdateRowRequest, Unit>.Write(ctx, writer, value._UpdateRow);
			RdCall<RdDeleteRowRequest, Unit>.Write(ctx, writer, value._DeleteRow);
			RdSignal<Unit>.Write(ctx, writer, value._Close);
		};
		//pretty print
		public override void Print(PrettyPrinter printer)
		{
			// Lists all seventeen members in the same order as the wire format.
			printer.Println("RdResultSet (");
			using (printer.IndentCookie())
			{
				printer.Print("metadata = "); _Metadata.PrintEx(printer); printer.Println();
				printer.Print("fetchWindow = "); _FetchWindow.PrintEx(printer); printer.Println();
				printer.Print("refreshRow = "); _RefreshRow.PrintEx(printer); printer.Println();
				printer.Print("next = "); _Next.PrintEx(printer); printer.Println();
				printer.Print("previous = "); _Previous.PrintEx(printer); printer.Println();
				printer.Print("first = "); _First.PrintEx(printer); printer.Println();
				printer.Print("last = "); _Last.PrintEx(printer); printer.Println();
				printer.Print("beforeFirst = "); _BeforeFirst.PrintEx(printer); printer.Println();
				printer.Print("afterLast = "); _AfterLast.PrintEx(printer); printer.Println();
				printer.Print("relative = "); _Relative.PrintEx(printer); printer.Println();
				printer.Print("absolute = "); _Absolute.PrintEx(printer); printer.Println();
				printer.Print("setFetchSize = "); _SetFetchSize.PrintEx(printer); printer.Println();
				printer.Print("setFetchDirection = "); _SetFetchDirection.PrintEx(printer); printer.Println();
				printer.Print("insertRow = "); _InsertRow.PrintEx(printer); printer.Println();
				printer.Print("updateRow = "); _UpdateRow.PrintEx(printer); printer.Println();
				printer.Print("deleteRow = "); _DeleteRow.PrintEx(printer); printer.Println();
				printer.Print("close = "); _Close.PrintEx(printer); printer.Println();
			}
			printer.Print(")");
		}
		//toString
		public override string ToString()
		{
			// Reuses Print with a single-line printer, so the text has Print's content without its
			// line breaks.
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}
	}
}
