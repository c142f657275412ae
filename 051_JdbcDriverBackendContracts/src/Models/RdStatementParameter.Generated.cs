/*
 * Models one statement parameter as two signals the other side fires: one sets the parameter's
 * input value and the other sets its out-parameter type, and both may carry null. The public
 * constructor makes fresh signals with nullable serializers. The private constructor takes signals
 * already read from the wire, and Read uses it to rebuild an instance. Write and Read move the
 * RdId first and then the two signals in one fixed order. The constructor also registers both
 * signals as bindable children under their protocol names.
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
	/// <p>A parameter of a statement.</p>
	/// </summary>
	public sealed class RdStatementParameter : RdBindableBase
	{
		//fields
		[NotNull] private readonly RdSignal<RdSetValueRequest?> _SetInputValue;
		/// <summary>
		/// This is a listen-only view: code holding the parameter can subscribe to incoming values
		/// but cannot fire them.
		/// </summary>
		[NotNull] public ISource<RdSetValueRequest?> SetInputValue => _SetInputValue;
		
		[NotNull] private readonly RdSignal<int?> _SetOutParameterType;
		[NotNull] public ISource<int?> SetOutParameterType => _SetOutParameterType;
		
		//initializer
		private RdStatementParameter([NotNull] RdSignal<RdSetValueRequest?> setInputValue, [NotNull] RdSignal<int?> setOutParameterType)
		{
			// Both signals are checked before either is stored, so a null signal never reaches the
			// fields.
			if (setInputValue == null) throw new ArgumentNullException("setInputValue");
			if (setOutParameterType == null) throw new ArgumentNullException("setOutParameterType");
			
			_SetInputValue = setInputValue;
			_SetOutParameterType = setOutParameterType;
			_SetInputValue.Async = true;
			_SetOutParameterType.Async = true;
			
			BindableChildren.Add(new KeyValuePair<string, object>("setInputValue", _SetInputValue));
			BindableChildren.Add(new KeyValuePair<string, object>("setOutParameterType", _SetOutParameterType));
		}
		//primary ctor
		public RdStatementParameter() : this(
			new RdSignal<RdSetValueRequest?>(ReadRdSetValueRequestNullable, WriteRdSetValueRequestNullable),
			new RdSignal<int?>(ReadIntNullable, WriteIntNullable)
			) {}
		//statics
		public static CtxReadDelegate<RdSetValueRequest?> ReadRdSetValueRequestNullable = RdSetValueRequest.Read.NullableClass();
		/// <summary>
		/// The nullable wrappers let a null request or a null type travel as a value of its own,
		/// distinct from any real value.
		/// </summary>
		public static CtxWriteDelegate<RdSetValueRequest?> WriteRdSetValueRequestNullable = RdSetValueRequest.Write.NullableClass();
		public static CtxReadDelegate<int?> ReadIntNullable = JetBrains.Rd.Impl.Serializers.ReadInt.NullableStruct();
		public static CtxWriteDelegate<int?> WriteIntNullable = JetBrains.Rd.Impl.Serializers.WriteInt.NullableStruct();
		
		public static CtxReadDelegate<RdStatementParameter> Read = (ctx, reader) =>
		{
			// The id is read first because Write puts it first. WithId then gives the rebuilt
			// parameter the same identity the sender's had.
			var _id = RdId.Read(reader);
			var setInputValue = RdSignal<RdSetValueRequest?>.Read(ctx, reader, ReadRdSetValueRequestNullable, WriteRdSetValueRequestNullable);
			var setOutParameterType = RdSignal<int?>.Read(ctx, reader, ReadIntNullable, WriteIntNullable);
			var _result = new RdStatementParameter(setInputValue, setOutParameterType).WithId(_id);
			return _result;
		};
		
		public static CtxWriteDelegate<RdStatementParameter> Write = (ctx, writer, value) =>
		{
			value.RdId.Write(writer);
			// The signals follow the id in the order Read expects. Swapping these two lines would
			// make the other side read each signal into the wrong field.
			RdSignal<RdSetValueRequest?>.Write(ctx, writer, value._SetInputValue);
			RdSignal<int?>.Write(ctx, writer, value._SetOutParameterType);
		};
		//pretty print
		public override void Print(PrettyPrinter printer)
		{
			printer.Println("RdStatementParameter (");
			using (printer.IndentCookie())
			{
				printer.Print("setInputValue = "); _SetInputValue.PrintEx(printer); printer.Println();
				printer.Print("setOutParameterType = "); _SetOutParameterType.PrintEx(printer); printer.Println();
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
	}
}
