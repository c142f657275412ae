/*
 * Carries the rows of one fetch as an Rd bindable object: a signal delivering row arrays, a
 * Finished flag and an Error property that may hold null. The private constructor takes the three
 * reactive parts, marks them async, allows null only for Error and registers them as named
 * bindable children; the public constructor builds them with their serializers. Read and Write
 * move the object as its RdId followed by the three parts in fixed order.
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
	/// <p>Where the rows of a cursor move arrive; the frontend sets a new one for each move.</p>
	/// </summary>
	public sealed class RdFetchWindow : RdBindableBase
	{
		//fields
		[NotNull] private readonly RdSignal<RdGetResultSetRow[]> _RowReceived;
		/// <summary>
		/// Fires the signal with a whole array, so one firing can carry many rows; the signal
		/// itself stays private and only firing is exposed.
		/// </summary>
		public void RowReceived(RdGetResultSetRow[] value) => _RowReceived.Fire(value);
		
		[NotNull] private readonly RdProperty<bool> _Finished;
		[NotNull] public IViewableProperty<bool> Finished => _Finished;
		
		[NotNull] private readonly RdProperty<RdError?> _Error;
		/// <summary>
		/// Null here stands for no error, which the nullable serializers and ValueCanBeNull below
		/// allow.
		/// </summary>
		[NotNull] public IViewableProperty<RdError?> Error => _Error;
		
		//initializer
		private RdFetchWindow([NotNull] RdSignal<RdGetResultSetRow[]> rowReceived, [NotNull] RdProperty<bool> finished, [NotNull] RdProperty<RdError?> error)
		{
			// All three parts are required; a null one throws before any field is assigned.
			if (rowReceived == null) throw new ArgumentNullException("rowReceived");
			if (finished == null) throw new ArgumentNullException("finished");
			if (error == null) throw new ArgumentNullException("error");
			
			_RowReceived = rowReceived;
			_Finished = finished;
			_Error = error;
			_RowReceived.Async = true;
			_Finished.Async = true;
			// Null is allowed only for Error, matching its nullable type; Finished holds a plain
			// bool.
			_Error.ValueCanBeNull = true;
			_Error.Async = true;
			
			// Registering the parts as named children ties them into the window's binding.
			BindableChildren.Add(new KeyValuePair<string, object>("rowReceived", _RowReceived));
			BindableChildren.Add(new KeyValuePair<string, object>("finished", _Finished));
			BindableChildren.Add(new KeyValuePair<string, object>("error", _Error));
		}
		//primary ctor
		public RdFetchWindow() : this(
			new RdSignal<RdGetResultSetRow[]>(ReadRdGetResultSetRowArray, WriteRdGetResultSetRowArray),
			new RdProperty<bool>(JetBrains.Rd.Impl.Serializers.ReadBool, JetBrains.Rd.Impl.Serializers.WriteBool),
			new RdProperty<RdError?>(ReadRdErrorNullable, WriteRdErrorNullable)
			) {}
		//statics
		public static CtxReadDelegate<RdGetResultSetRow[]> ReadRdGetResultSetRowArray = RdGetResultSetRow.Read.Array();
		public static CtxWriteDelegate<RdGetResultSetRow[]> WriteRdGetResultSetRowArray = RdGetResultSetRow.Write.Array();
		/// <summary>
		/// Wraps the polymorphic RdError serializer so that null can be written and read, which the
		/// Error property needs.
		/// </summary>
		public static CtxReadDelegate<RdError?> ReadRdErrorNullable = RdError.Read.NullableClass();
		public static CtxWriteDelegate<RdError?> WriteRdErrorNullable = RdError.Write.NullableClass();
		
		public static CtxReadDelegate<RdFetchWindow> Read = (ctx, reader) =>
		{
			// The id comes first, then signal, Finished and Error in the order Write writes them;
			// WithId restores the identity from the writing side.
			var _id = RdId.Read(reader);
			var rowReceived = RdSignal<RdGetResultSetRow[]>.Read(ctx, reader, ReadRdGetResultSetRowArray, WriteRdGetResultSetRowArray);
			var finished = RdProperty<bool>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadBool, JetBrains.Rd.Impl.Serializers.WriteBool);
			var error = RdProperty<RdError?>.Read(ctx, reader, ReadRdErrorNullable, WriteRdErrorNullable);
			var _result = new RdFetchWindow(rowReceived, finished, error).WithId(_id);
			return _result;
		};
		
		public static CtxWriteDelegate<RdFetchWindow> Write = (ctx, writer, value) =>
		{
			// Emits the id and then each part's own state, in the same order Read expects.
			value.RdId.Write(writer);
			RdSignal<RdGetResultSetRow[]>.Write(ctx, writer, value._RowReceived);
			RdProperty<bool>.Write(ctx, writer, value._Finished);
			RdProperty<RdError?>.Write(ctx, writer, value._Error);
		};
		//pretty print
		public override void Print(PrettyPrinter printer)
		{
			printer.Println("RdFetchWindow (");
			using (printer.IndentCookie())
			{
				printer.Print("rowReceived = "); _RowReceived.PrintEx(printer); printer.Println();
				printer.Print("finished = "); _Finished.PrintEx(printer); printer.Println();
				printer.Print("error = "); _Error.PrintEx(printer); printer.Println();
			}
			printer.Print(")");
		}
		//toString
		public override string ToString()
		{
			// A single-line printer turns the indented Print output into one line.
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}
	}
}
