/*
 * Models a script-generation session that carries one remote call, which takes an optional
 * operation environment and returns a string. The session also holds a cancel signal, which it
 * passes to its RdSession base. The call is registered as a bindable child so it is bound together
 * with the session. Read and Write move the RdId, then the cancel signal, then the call, in that
 * order on both sides.
 */
using System;
using System.Collections.Generic;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Util;
using JetBrains.Serialization;

// MelbeTra disable RedundantNameQualifier
// MelbeTra disable InconsistentNaming
// MelbeTra disable CheckNamespace
// MelbeTra disable UnusedParameter.Local
// MelbeTra disable RedundantUsingDirective

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated {
	public sealed class RdGenerateScriptSession : RdSession
	{
		/// <summary>
		/// The request is a nullable environment and the response a string; the same instance is
		/// exposed through the endpoint interface below.
		/// </summary>
		private readonly RdCall<RdOperationEnvironment?, string> _GenerateDeploymentScript;
		
		public IRdEndpoint<RdOperationEnvironment?, string> GenerateDeploymentScript => _GenerateDeploymentScript;
		
		private RdGenerateScriptSession(RdCall<RdOperationEnvironment?, string> generateDeploymentScript, RdSignal<Unit> cancel) : base(cancel)
		{
			// Rejects a missing call up front, since every other member uses it without checking.
			if (generateDeploymentScript == null) throw new ArgumentNullException("generateDeploymentScript");
			_GenerateDeploymentScript = generateDeploymentScript;
			// Allows null values on this call, to match its nullable environment request type.
			_GenerateDeploymentScript.ValueCanBeNull = true;
			// Registering under this name puts the call among the session's bindable children, so
			// it is bound along with the session.
			BindableChildren.Add(new KeyValuePair<string, object>("generateDeploymentScript", _GenerateDeploymentScript));
		}
		
		/// <summary>
		/// Requests use the nullable environment serializers and responses use string serializers;
		/// the cancel signal carries no payload.
		/// </summary>
		public RdGenerateScriptSession() : this(new RdCall<RdOperationEnvironment?, string>(ReadRdOperationEnvironmentNullable, WriteRdOperationEnvironmentNullable, Serializers.ReadString, Serializers.WriteString), new RdSignal<Unit>(Serializers.ReadVoid, Serializers.WriteVoid)) {}
		
		public override void Print(PrettyPrinter printer)
		{
			printer.Println("RdGenerateScriptSession (");
			using (printer.IndentCookie()) {
				printer.Print("generateDeploymentScript = "); _GenerateDeploymentScript.PrintEx(printer); printer.Println();
				printer.Print("cancel = "); _Cancel.PrintEx(printer); printer.Println();
			}
			printer.Print(")");
		}
		
		public override string ToString()
		{
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}
		
		public new static CtxReadDelegate<RdGenerateScriptSession> Read = (ctx, reader) =>
		{
			var _id = RdId.Read(reader);
			// Cancel is read before the call, the reverse of the constructor's argument order;
			// Write keeps this stream order.
			var cancel = RdSignal<Unit>.Read(ctx, reader, Serializers.ReadVoid, Serializers.WriteVoid);
			var generateDeploymentScript = RdCall<RdOperationEnvironment?, string>.Read(ctx, reader, ReadRdOperationEnvironmentNullable, WriteRdOperationEnvironmentNullable, Serializers.ReadString, Serializers.WriteString);
			return new RdGenerateScriptSession(generateDeploymentScript, cancel).WithId(_id);
		};
		
		/// <summary>
		/// Wraps the environment reader so a null environment can be decoded; it pairs with
		/// WriteRdOperationEnvironmentNullable.
		/// </summary>
		public new static CtxReadDelegate<RdOperationEnvironment?> ReadRdOperationEnvironmentNullable = SerializersEx.NullableClass<RdOperationEnvironment>(RdOperationEnvironment.Read);

		/// <summary>
		/// Must write in the same order Read reads, or the call would be decoded from the cancel
		/// signal's bytes.
		/// </summary>
		public new static CtxWriteDelegate<RdGenerateScriptSession> Write = (ctx, writer, value) =>
		{
			value.RdId.Write(writer);
			RdSignal<Unit>.Write(ctx, writer, value._Cancel);
			RdCall<RdOperationEnvironment?, string>.Write(ctx, writer, value._GenerateDeploymentScript);
		};
		
		public new static CtxWriteDelegate<RdOperationEnvironment?> WriteRdOperationEnvironmentNullable = SerializersEx.NullableClass<RdOperationEnvironment>(RdOperationEnvironment.Write);

	}
}
