using System;
using JetBrains.Collections;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Util;
using JetBrains.Serialization;
using JetBrains.Threading;

// MelbeTra disable RedundantExtendsListEntry
// MelbeTra disable RedundantUsingDirective
#pragma warning disable CS1591

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
	/// <summary>
	/// Project descriptor that carries only the base fields: path, guid and the cross-platform
	/// flag.
	/// </summary>
	public sealed class RdSqlProject_Unknown : RdSqlProject
	{
		public RdSqlProject_Unknown(string projectFilePath, Guid guid, bool isCrossPlatform) : base(projectFilePath, guid, isCrossPlatform)
		{
		}

		/// <summary>
		/// Pretty prints this class object field by field.
		/// </summary>
		public override void Print(PrettyPrinter printer)
		{
			printer.Println("RdSqlProject_Unknown (");
			using (printer.IndentCookie())
			{
				printer.Print("projectFilePath = "); ProjectFilePath.PrintEx(printer); printer.Println();
				printer.Print("guid = "); Guid.PrintEx(printer); printer.Println();
				printer.Print("isCrossPlatform = "); IsCrossPlatform.PrintEx(printer); printer.Println();
			}
			printer.Print(")");
		}
		
		/// <summary>
		/// Returns a string representation of this class object field by field.
		/// </summary>
		/// <returns>A pretty-printed string for this object.</returns>
		public override string ToString()
		{
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}
		
		/// <summary>
		/// A structural serializer.
		/// </summary>
		public static CtxReadDelegate<RdSqlProject_Unknown> Read = (ctx, reader) =>
		{
			// The protocol id is read first and reattached with WithId, so the rebuilt object
			// keeps the sender's identity. Write sends it first as well.
			var id = RdId.Read(reader);
			var projectFilePath = reader.ReadString();
			var guid = reader.ReadGuid();
			var isCrossPlatform = reader.ReadBool();
			return new RdSqlProject_Unknown(projectFilePath, guid, isCrossPlatform).WithId(id);
		};
		
		/// <summary>
		/// A structural serializer.
		/// </summary>
		public static CtxWriteDelegate<RdSqlProject_Unknown> Write = (ctx, writer, value) =>
		{
			// The order is id, path, guid, flag, the same as Read.
			value.RdId.Write(writer);
			writer.Write(value.ProjectFilePath);
			writer.Write(value.Guid);
			writer.Write(value.IsCrossPlatform);
		};
	}
}
