/*
 * Defines the shared base for statement models on the Rd protocol: request/response calls that
 * fetch results and change fetch, timeout and row limits, a cancel call, a close signal this side
 * listens to, and an info-message signal this side fires. A subclass builds the eleven call and
 * signal objects and passes them to the protected constructor. The constructor checks them, marks
 * them async and registers each one by name as a bindable child, so they bind together with the
 * statement. Print and ToString render the same member list, on many lines or on one.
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
	/// <p>What every statement can do.</p>
	/// </summary>
	public abstract class RdStatement : RdBindableBase
	{
		//fields
		[NotNull] protected readonly RdCall<Unit, RdExecutionResult> _GetNextResult;
		/// <summary>
		/// The call is exposed as IRdEndpoint, so outside code can only install the handler that
		/// answers getNextResult requests. The RdCall itself stays protected and is reachable only
		/// from subclasses.
		/// </summary>
		[NotNull] public IRdEndpoint<Unit, RdExecutionResult> GetNextResult => _GetNextResult;
		
		/// <summary>
		/// The reply is int?, so the handler may answer with no value. The nullable int serializers
		/// in the statics section exist to carry that reply.
		/// </summary>
		[NotNull] protected readonly RdCall<Unit, int?> _GetResultSet;
		[NotNull] public IRdEndpoint<Unit, int?> GetResultSet => _GetResultSet;
		
		[NotNull] protected readonly RdCall<Unit, int> _GetUpdateCount;
		[NotNull] public IRdEndpoint<Unit, int> GetUpdateCount => _GetUpdateCount;
		
		/// <summary>
		/// The five int setters share one shape: the request carries the new int and the reply is
		/// Unit, so the caller learns only that the handler finished.
		/// </summary>
		[NotNull] protected readonly RdCall<int, Unit> _SetFetchSize;
		[NotNull] public IRdEndpoint<int, Unit> SetFetchSize => _SetFetchSize;
		
		[NotNull] protected readonly RdCall<int, Unit> _SetFetchDirection;
		[NotNull] public IRdEndpoint<int, Unit> SetFetchDirection => _SetFetchDirection;
		
		[NotNull] protected readonly RdCall<int, Unit> _SetQueryTimeout;
		[NotNull] public IRdEndpoint<int, Unit> SetQueryTimeout => _SetQueryTimeout;
		
		[NotNull] protected readonly RdCall<int, Unit> _SetMaxRows;
		[NotNull] public IRdEndpoint<int, Unit> SetMaxRows => _SetMaxRows;
		
		[NotNull] protected readonly RdCall<int, Unit> _SetMaxFieldSize;
		[NotNull] public IRdEndpoint<int, Unit> SetMaxFieldSize => _SetMaxFieldSize;
		
		/// <summary>
		/// Cancel carries Unit both ways, so its only information is whether the call completed.
		/// </summary>
		[NotNull] protected readonly RdCall<Unit, Unit> _Cancel;
		[NotNull] public IRdEndpoint<Unit, Unit> Cancel => _Cancel;
		
		/// <summary>
		/// Close is a signal, not a call, so it gets no reply. It is exposed as ISource, which lets
		/// holders of the statement subscribe to it but not fire it.
		/// </summary>
		[NotNull] protected readonly RdSignal<Unit> _Close;
		[NotNull] public ISource<Unit> Close => _Close;
		
		/// <summary>
		/// This is the only outbound member. InfoMessage fires the signal to send a server message
		/// to the other side, and nothing here exposes a way to listen to it.
		/// </summary>
		[NotNull] protected readonly RdSignal<RdServerInformationMessage> _InfoMessage;
		public void InfoMessage(RdServerInformationMessage value) => _InfoMessage.Fire(value);
		
		//initializer
		protected RdStatement([NotNull] RdCall<Unit, RdExecutionResult> getNextResult, [NotNull] RdCall<Unit, int?> getResultSet, [NotNull] RdCall<Unit, int> getUpdateCount, [NotNull] RdCall<int, Unit> setFetchSize, [NotNull] RdCall<int, Unit> setFetchDirection, [NotNull] RdCall<int, Unit> setQueryTimeout, [NotNull] RdCall<int, Unit> setMaxRows, [NotNull] RdCall<int, Unit> setMaxFieldSize, [NotNull] RdCall<Unit, Unit> cancel, [NotNull] RdSignal<Unit> close, [NotNull] RdSignal<RdServerInformationMessage> infoMessage)
		{
			// Every argument is checked before any is stored, so a null leaves no half-built
			// statement, and the exception names the missing parameter.
			if (getNextResult == null) throw new ArgumentNullException("getNextResult");
			if (getResultSet == null) throw new ArgumentNullException("getResultSet");
			if (getUpdateCount == null) throw new ArgumentNullException("getUpdateCount");
			if (setFetchSize == null) throw new ArgumentNullException("setFetchSize");
			if (setFetchDirection == null) throw new ArgumentNullException("setFetchDirection");
			if (setQueryTimeout == null) throw new ArgumentNullException("setQueryTimeout");
			if (setMaxRows == null) throw new ArgumentNullException("setMaxRows");
			if (setMaxFieldSize == null) throw new ArgumentNullException("setMaxFieldSize");
			if (cancel == null) throw new ArgumentNullException("cancel");
			if (close == null) throw new ArgumentNullException("close");
			if (infoMessage == null) throw new ArgumentNullException("infoMessage");
			
			_GetNextResult = getNextResult;
			_GetResultSet = getResultSet;
			_GetUpdateCount = getUpdateCount;
			_SetFetchSize = setFetchSize;
			_SetFetchDirection = setFetchDirection;
			_SetQueryTimeout = setQueryTimeout;
			_SetMaxRows = setMaxRows;
			_SetMaxFieldSize = setMaxFieldSize;
			_Cancel = cancel;
			_Close = close;
			_InfoMessage = infoMessage;
			// Async marks each call and signal so the Rd runtime does not require it to be used on
			// the protocol scheduler's thread.
			_GetNextResult.Async = true;
			_GetResultSet.Async = true;
			_GetUpdateCount.Async = true;
			_SetFetchSize.Async = true;
			_SetFetchDirection.Async = true;
			_SetQueryTimeout.Async = true;
			_SetMaxRows.Async = true;
			_SetMaxFieldSize.Async = true;
			_Cancel.Async = true;
			_Close.Async = true;
			_InfoMessage.Async = true;
			
			// The string keys are the protocol names the children are bound under. Both sides must
			// register the same names, so renaming one breaks the match with the peer.
			BindableChildren.Add(new KeyValuePair<string, object>("getNextResult", _GetNextResult));
			BindableChildren.Add(new KeyValuePair<string, object>("getResultSet", _GetResultSet));
			BindableChildren.Add(new KeyValuePair<string, object>("getUpdateCount", _GetUpdateCount));
			BindableChildren.Add(new KeyValuePair<string, object>("setFetchSize", _SetFetchSize));
			BindableChildren.Add(new KeyValuePair<string, object>("setFetchDirection", _SetFetchDirection));
			BindableChildren.Add(new KeyValuePair<string, object>("setQueryTimeout", _SetQueryTimeout));
			BindableChildren.Add(new KeyValuePair<string, object>("setMaxRows", _SetMaxRows));
			BindableChildren.Add(new KeyValuePair<string, object>("setMaxFieldSize", _SetMaxFieldSize));
			BindableChildren.Add(new KeyValuePair<string, object>("cancel", _Cancel));
			BindableChildren.Add(new KeyValuePair<string, object>("close", _Close));
			BindableChildren.Add(new KeyValuePair<string, object>("infoMessage", _InfoMessage));
		}
		//statics
		public static CtxReadDelegate<int?> ReadIntNullable = JetBrains.Rd.Impl.Serializers.ReadInt.NullableStruct();
		/// <summary>
		/// This writer and the reader above wrap the plain int serializers as nullable, which
		/// matches the int? reply of getResultSet. They are public static so a subclass can pass
		/// them when it constructs that call.
		/// </summary>
		public static CtxWriteDelegate<int?> WriteIntNullable = JetBrains.Rd.Impl.Serializers.WriteInt.NullableStruct();
		//pretty print
		public override void Print(PrettyPrinter printer)
		{
			// Print writes the type name, then one indented line per member in constructor order,
			// then a closing parenthesis.
			printer.Println("RdStatement (");
			using (printer.IndentCookie())
			{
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
			printer.Print(")");
		}
		//toString
		public override string ToString()
		{
			// ToString reuses Print with a single-line printer, so both views list the same
			// members.
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}
	}
}
