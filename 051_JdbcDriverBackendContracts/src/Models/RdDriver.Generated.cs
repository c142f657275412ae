/*
 * Exposes a driver's three remote calls, connecting, listing property information and checking a
 * URL, as one Rd bindable object. The private constructor takes the three RdCall instances, marks
 * each async and registers each under a fixed name as a bindable child, so binding the driver also
 * reaches its calls. The public constructor builds fresh calls with the serializers for each
 * request and response type, while Read and Write rebuild or emit the object as its RdId followed
 * by the three calls in fixed order. Callers see each call only through its IRdEndpoint property.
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
	/// <p>The driver: opens connections and tells of its properties.</p>
	/// </summary>
	public sealed class RdDriver : RdBindableBase
	{
		//fields
		[NotNull] private readonly RdCall<RdConnectionInfo, RdConnectionInitialState> _Connect;
		/// <summary>
		/// Only the endpoint interface is public; the concrete RdCall stays private and readonly.
		/// </summary>
		[NotNull] public IRdEndpoint<RdConnectionInfo, RdConnectionInitialState> Connect => _Connect;
		
		/// <summary>
		/// Answers a connection info with an array of property descriptions, serialized through the
		/// array delegates declared below.
		/// </summary>
		[NotNull] private readonly RdCall<RdConnectionInfo, RdDriverPropertyInfo[]> _GetPropertyInfo;
		[NotNull] public IRdEndpoint<RdConnectionInfo, RdDriverPropertyInfo[]> GetPropertyInfo => _GetPropertyInfo;
		
		/// <summary>
		/// Takes a URL string and answers with a bool.
		/// </summary>
		[NotNull] private readonly RdCall<string, bool> _AcceptsUrl;
		[NotNull] public IRdEndpoint<string, bool> AcceptsUrl => _AcceptsUrl;
		
		//initializer
		private RdDriver([NotNull] RdCall<RdConnectionInfo, RdConnectionInitialState> connect, [NotNull] RdCall<RdConnectionInfo, RdDriverPropertyInfo[]> getPropertyInfo, [NotNull] RdCall<string, bool> acceptsUrl)
		{
			// All three calls are required; a null one throws before any field is assigned.
			if (connect == null) throw new ArgumentNullException("connect");
			if (getPropertyInfo == null) throw new ArgumentNullException("getPropertyInfo");
			if (acceptsUrl == null) throw new ArgumentNullException("acceptsUrl");
			
			_Connect = connect;
			_GetPropertyInfo = getPropertyInfo;
			_AcceptsUrl = acceptsUrl;
			// Set in this shared constructor, so drivers built by the public constructor and by
			// Read get the same setting.
			_Connect.Async = true;
			_GetPropertyInfo.Async = true;
			_AcceptsUrl.Async = true;
			
			// Registering each call as a named child ties it into the driver's binding; the names
			// label the children in the bindable tree.
			BindableChildren.Add(new KeyValuePair<string, object>("connect", _Connect));
			BindableChildren.Add(new KeyValuePair<string, object>("getPropertyInfo", _GetPropertyInfo));
			BindableChildren.Add(new KeyValuePair<string, object>("acceptsUrl", _AcceptsUrl));
		}
		//primary ctor
		public RdDriver() : this(
			new RdCall<RdConnectionInfo, RdConnectionInitialState>(RdConnectionInfo.Read, RdConnectionInfo.Write, RdConnectionInitialState.Read, RdConnectionInitialState.Write),
			new RdCall<RdConnectionInfo, RdDriverPropertyInfo[]>(RdConnectionInfo.Read, RdConnectionInfo.Write, ReadRdDriverPropertyInfoArray, WriteRdDriverPropertyInfoArray),
			new RdCall<string, bool>(JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString, JetBrains.Rd.Impl.Serializers.ReadBool, JetBrains.Rd.Impl.Serializers.WriteBool)
			) {}
		//statics
		public static CtxReadDelegate<RdDriverPropertyInfo[]> ReadRdDriverPropertyInfoArray = RdDriverPropertyInfo.Read.Array();
		/// <summary>
		/// Both array delegates wrap the per-element RdDriverPropertyInfo serializers and are used
		/// by the public constructor and by Read alike.
		/// </summary>
		public static CtxWriteDelegate<RdDriverPropertyInfo[]> WriteRdDriverPropertyInfoArray = RdDriverPropertyInfo.Write.Array();
		
		public static CtxReadDelegate<RdDriver> Read = (ctx, reader) =>
		{
			// The id comes first, then the calls in the order Write writes them; WithId gives the
			// rebuilt driver the identity it had on the writing side.
			var _id = RdId.Read(reader);
			var connect = RdCall<RdConnectionInfo, RdConnectionInitialState>.Read(ctx, reader, RdConnectionInfo.Read, RdConnectionInfo.Write, RdConnectionInitialState.Read, RdConnectionInitialState.Write);
			var getPropertyInfo = RdCall<RdConnectionInfo, RdDriverPropertyInfo[]>.Read(ctx, reader, RdConnectionInfo.Read, RdConnectionInfo.Write, ReadRdDriverPropertyInfoArray, WriteRdDriverPropertyInfoArray);
			var acceptsUrl = RdCall<string, bool>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString, JetBrains.Rd.Impl.Serializers.ReadBool, JetBrains.Rd.Impl.Serializers.WriteBool);
			var _result = new RdDriver(connect, getPropertyInfo, acceptsUrl).WithId(_id);
			return _result;
		};
		
		public static CtxWriteDelegate<RdDriver> Write = (ctx, writer, value) =>
		{
			// Emits the id and then each call's own state, in the same order Read expects.
			value.RdId.Write(writer);
			RdCall<RdConnectionInfo, RdConnectionInitialState>.Write(ctx, writer, value._Connect);
			RdCall<RdConnectionInfo, RdDriverPropertyInfo[]>.Write(ctx, writer, value._GetPropertyInfo);
			RdCall<string, bool>.Write(ctx, writer, value._AcceptsUrl);
		};
		//pretty print
		public override void Print(PrettyPrinter printer)
		{
			printer.Println("RdDriver (");
			using (printer.IndentCookie())
			{
				printer.Print("connect = "); _Connect.PrintEx(printer); printer.Println();
				printer.Print("getPropertyInfo = "); _GetPropertyInfo.PrintEx(printer); printer.Println();
				printer.Print("acceptsUrl = "); _AcceptsUrl.PrintEx(printer); printer.Println();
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
