/*
 * Represents a deploy-script generation operation of the _Unknown variant as a synchronized model
 * object, and serializes it. The public constructor makes fresh reactive cells for result, status,
 * start time, end time and output. Read decodes an instance from a stream through the private
 * constructor and applies the stored RdId. Write writes the same fields in the same order; this
 * shared order is the contract between the two delegates.
 */
using System;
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
	public sealed class RdGenerateDeployScript_Unknown : RdGenerateDeployScript
	{
		/// <summary>
		/// Private entry point for Read, which passes in cells already filled from the stream;
		/// arguments are handed to the base class unchanged.
		/// </summary>
		private RdGenerateDeployScript_Unknown(RdProperty<string?> result, Guid id, Guid? parentId, string name, RdOperationEnvironment environment, RdProperty<RdOperationStatus> status, RdProperty<DateTime> startTime, RdProperty<DateTime> endTime, RdList<RdOperationOutput> output) : base(result, id, parentId, name, environment, status, startTime, endTime, output)
		{
		}
		
		/// <summary>
		/// Builds a new operation with empty reactive state; status uses this class's enum
		/// delegates and output starts as an empty list.
		/// </summary>
		public RdGenerateDeployScript_Unknown(Guid id, Guid? parentId, string name, RdOperationEnvironment environment) : this(new RdProperty<string?>(Serializers.ReadString, Serializers.WriteString), id, parentId, name, environment, new RdProperty<RdOperationStatus>(ReadRdOperationStatus, WriteRdOperationStatus), new RdProperty<DateTime>(Serializers.ReadDateTime, Serializers.WriteDateTime), new RdProperty<DateTime>(Serializers.ReadDateTime, Serializers.WriteDateTime), new RdList<RdOperationOutput>(RdOperationOutput.Read, RdOperationOutput.Write, 1L)) {}
		
		public override void Print(PrettyPrinter printer)
		{
			printer.Println("RdGenerateDeployScript_Unknown (");
			// The indent cookie scopes the indented field lines; disposing it before the closing
			// parenthesis restores the outer indent.
			using (printer.IndentCookie()) {
				printer.Print("result = "); _Result.PrintEx(printer); printer.Println();
				printer.Print("id = "); Id.PrintEx(printer); printer.Println();
				printer.Print("parentId = "); ParentId.PrintEx(printer); printer.Println();
				printer.Print("name = "); Name.PrintEx(printer); printer.Println();
				printer.Print("environment = "); Environment.PrintEx(printer); printer.Println();
				printer.Print("status = "); _Status.PrintEx(printer); printer.Println();
				printer.Print("startTime = "); _StartTime.PrintEx(printer); printer.Println();
				printer.Print("endTime = "); _EndTime.PrintEx(printer); printer.Println();
				printer.Print("output = "); _Output.PrintEx(printer); printer.Println();
			}
			printer.Print(")");
		}
		
		public override string ToString()
		{
			// ToString runs the same Print logic through a printer that keeps everything on one
			// line.
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}
		
		/// <summary>
		/// Hides the base Read. Fields follow the RdId in this fixed order: result, id, parent id,
		/// name, environment, status, start time, end time, output.
		/// </summary>
		public new static CtxReadDelegate<RdGenerateDeployScript_Unknown> Read = (ctx, reader) =>
		{
			// The stored RdId is held until the object exists, then attached with WithId.
			var _id = RdId.Read(reader);
			var _result = RdProperty<string?>.Read(ctx, reader, Serializers.ReadString, Serializers.WriteString);
			var id = reader.ReadGuid();
			// Yields null when the parent id was written as absent.
			var parentId = ReadGuidNullable(ctx, reader);
			var name = reader.ReadString();
			var environment = RdOperationEnvironment.Read(ctx, reader);
			var status = RdProperty<RdOperationStatus>.Read(ctx, reader, ReadRdOperationStatus, WriteRdOperationStatus);
			var startTime = RdProperty<DateTime>.Read(ctx, reader, Serializers.ReadDateTime, Serializers.WriteDateTime);
			var endTime = RdProperty<DateTime>.Read(ctx, reader, Serializers.ReadDateTime, Serializers.WriteDateTime);
			var output = RdList<RdOperationOutput>.Read(ctx, reader, RdOperationOutput.Read, RdOperationOutput.Write);
			return new RdGenerateDeployScript_Unknown(_result, id, parentId, name, environment, status, startTime, endTime, output).WithId(_id);
		};
		
		/// <summary>
		/// A nullable decoder for the parent id, matched by WriteGuidNullable.
		/// </summary>
		public new static CtxReadDelegate<Guid?> ReadGuidNullable = SerializersEx.NullableStruct<Guid>(Serializers.ReadGuid);
		
		public new static CtxReadDelegate<RdOperationStatus> ReadRdOperationStatus = new CtxReadDelegate<RdOperationStatus>(Serializers.ReadEnum<RdOperationStatus>);

		/// <summary>
		/// Exact mirror of Read; any new or reordered field must change in both places, or later
		/// fields are decoded from the wrong bytes.
		/// </summary>
		public new static CtxWriteDelegate<RdGenerateDeployScript_Unknown> Write = (ctx, writer, value) =>
		{
			value.RdId.Write(writer);
			RdProperty<string?>.Write(ctx, writer, value._Result);
			writer.Write(value.Id);
			WriteGuidNullable(ctx, writer, value.ParentId);
			writer.Write(value.Name);
			RdOperationEnvironment.Write(ctx, writer, value.Environment);
			RdProperty<RdOperationStatus>.Write(ctx, writer, value._Status);
			RdProperty<DateTime>.Write(ctx, writer, value._StartTime);
			RdProperty<DateTime>.Write(ctx, writer, value._EndTime);
			RdList<RdOperationOutput>.Write(ctx, writer, value._Output);
		};
		
		public new static CtxWriteDelegate<Guid?> WriteGuidNullable = SerializersEx.NullableStruct<Guid>(Serializers.WriteGuid);
		
		/// <summary>
		/// Enum encoder for status, read back by ReadRdOperationStatus.
		/// </summary>
		public new static CtxWriteDelegate<RdOperationStatus> WriteRdOperationStatus = new CtxWriteDelegate<RdOperationStatus>(Serializers.WriteEnum<RdOperationStatus>);

	}
}
