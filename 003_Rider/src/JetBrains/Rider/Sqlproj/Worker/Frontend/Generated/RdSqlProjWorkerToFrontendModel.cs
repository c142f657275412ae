using System;
using System.Collections.Generic;
using System.Linq;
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
	/// Tool version plus the versions it supports. Both are required, and a null for either throws
	/// in the constructor. An empty list is allowed.
	/// </summary>
	public sealed class RdSsdtToolsInfo : IPrintable, IEquatable<RdSsdtToolsInfo>
	{
		public string ToolsVersion { get; private set; }
		/// <summary>
		/// The constructor keeps the caller's list itself. Changing that list later changes Equals
		/// and GetHashCode for this instance.
		/// </summary>
		public List<string> SupportedVersions { get; private set; }
		
		public RdSsdtToolsInfo(string toolsVersion, List<string> supportedVersions)
		{
			if (toolsVersion == null) throw new ArgumentNullException("toolsVersion");
			if (supportedVersions == null) throw new ArgumentNullException("supportedVersions");
			ToolsVersion = toolsVersion;
			SupportedVersions = supportedVersions;
		}
		
		public void Deconstruct(out string toolsVersion, out List<string> supportedVersions)
		{
			toolsVersion = ToolsVersion;
			supportedVersions = SupportedVersions;
		}

		/// <summary>
		/// Checks the equality of this class object field by field.
		/// </summary>
		/// <param name="obj">Another object to check equality with.</param>
		/// <returns>True if both object instances are equal.</returns>
		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((RdSsdtToolsInfo)obj);
		}
		
		/// <summary>
		/// Checks the equality of this class object field by field.
		/// </summary>
		/// <param name="other">Another object to check equality with.</param>
		/// <returns>True if both object instances are equal.</returns>
		public bool Equals(RdSsdtToolsInfo other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			// Comparison is order-sensitive: ["a","b"] does not equal ["b","a"].
			return ToolsVersion == other.ToolsVersion && SupportedVersions.SequenceEqual(other.SupportedVersions);
		}
		
		/// <summary>
		/// Calculates a hash code field by field.
		/// </summary>
		/// <returns>A hash code for this object.</returns>
		public override int GetHashCode()
		{
			unchecked
			{
				var hash = 0;
				hash = hash * 31 + ToolsVersion.GetHashCode();
				// Hashed by contents, not by list reference, so two instances built from separate
				// but equal lists get the same hash, as Equals requires.
				hash = hash * 31 + SupportedVersions.ContentHashCode();
				return hash;
			}
		}
		
		/// <summary>
		/// Pretty prints this class object field by field.
		/// </summary>
		public void Print(PrettyPrinter printer)
		{
			printer.Println("RdSsdtToolsInfo (");
			using (printer.IndentCookie())
			{
				printer.Print("toolsVersion = "); ToolsVersion.PrintEx(printer); printer.Println();
				printer.Print("supportedVersions = "); SupportedVersions.PrintEx(printer); printer.Println();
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
		public static CtxReadDelegate<RdSsdtToolsInfo> Read = (ctx, reader) =>
		{
			var toolsVersion = reader.ReadString();
			// The list is read element by element in the order written. A zero-length list comes
			// back empty, not null.
			var supportedVersions = ReadStringList(ctx, reader);
			return new RdSsdtToolsInfo(toolsVersion, supportedVersions);
		};
		
		public static CtxReadDelegate<List<string>> ReadStringList = SerializersEx.List<string>(Serializers.ReadString);
		/// <summary>
		/// A structural serializer.
		/// </summary>
		public static CtxWriteDelegate<RdSsdtToolsInfo> Write = (ctx, writer, value) =>
		{
			writer.Write(value.ToolsVersion);
			WriteStringList(ctx, writer, value.SupportedVersions);
		};
		
		public static CtxWriteDelegate<List<string>> WriteStringList = SerializersEx.List<string>(Serializers.WriteString);
	}
	
	/// <summary>
	/// Has the same wire layout as RdSqlProject_Unknown. Only the registered type tells the two
	/// apart.
	/// </summary>
	public sealed class RdUnloadedSqlProject : RdSqlProject
	{
		public RdUnloadedSqlProject(string projectFilePath, Guid guid, bool isCrossPlatform) : base(projectFilePath, guid, isCrossPlatform)
		{
		}

		/// <summary>
		/// Pretty prints this class object field by field.
		/// </summary>
		public override void Print(PrettyPrinter printer)
		{
			printer.Println("RdUnloadedSqlProject (");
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
		public static CtxReadDelegate<RdUnloadedSqlProject> Read = (ctx, reader) =>
		{
			// The id comes first, then path, guid and flag, mirroring Write.
			var id = RdId.Read(reader);
			var projectFilePath = reader.ReadString();
			var guid = reader.ReadGuid();
			var isCrossPlatform = reader.ReadBool();
			return new RdUnloadedSqlProject(projectFilePath, guid, isCrossPlatform).WithId(id);
		};
		
		/// <summary>
		/// A structural serializer.
		/// </summary>
		public static CtxWriteDelegate<RdUnloadedSqlProject> Write = (ctx, writer, value) =>
		{
			value.RdId.Write(writer);
			writer.Write(value.ProjectFilePath);
			writer.Write(value.Guid);
			writer.Write(value.IsCrossPlatform);
		};
	}
	
	/// <summary>
	/// Settings for refreshing a project from a live database. Every string must be non-null, but
	/// empty strings pass the checks.
	/// </summary>
	public sealed class RdUpdateProjectFromDatabaseParams : IPrintable, IEquatable<RdUpdateProjectFromDatabaseParams>
	{
		public string ProjectFilePath { get; private set; }
		/// <summary>
		/// Print and ToString include this value in full.
		/// </summary>
		public string ConnectionString { get; private set; }
		public string DatabaseName { get; private set; }
		public RdExtractMode ExtractMode { get; private set; }
		
		public RdUpdateProjectFromDatabaseParams(string projectFilePath, string connectionString, string databaseName, RdExtractMode extractMode)
		{
			if (projectFilePath == null) throw new ArgumentNullException("projectFilePath");
			if (connectionString == null) throw new ArgumentNullException("connectionString");
			if (databaseName == null) throw new ArgumentNullException("databaseName");
			ProjectFilePath = projectFilePath;
			ConnectionString = connectionString;
			DatabaseName = databaseName;
			ExtractMode = extractMode;
		}
		
		public void Deconstruct(out string projectFilePath, out string connectionString, out string databaseName, out RdExtractMode extractMode)
		{
			projectFilePath = ProjectFilePath;
			connectionString = ConnectionString;
			databaseName = DatabaseName;
			extractMode = ExtractMode;
		}

		/// <summary>
		/// Checks the equality of this class object field by field.
		/// </summary>
		/// <param name="obj">Another object to check equality with.</param>
		/// <returns>True if both object instances are equal.</returns>
		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((RdUpdateProjectFromDatabaseParams)obj);
		}
		
		/// <summary>
		/// Checks the equality of this class object field by field.
		/// </summary>
		/// <param name="other">Another object to check equality with.</param>
		/// <returns>True if both object instances are equal.</returns>
		public bool Equals(RdUpdateProjectFromDatabaseParams other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			// All string comparisons are ordinal and case-sensitive, so paths differing only in
			// case are unequal.
			return ProjectFilePath == other.ProjectFilePath && ConnectionString == other.ConnectionString && DatabaseName == other.DatabaseName && ExtractMode == other.ExtractMode;
		}
		
		/// <summary>
		/// Calculates a hash code field by field.
		/// </summary>
		/// <returns>A hash code for this object.</returns>
		public override int GetHashCode()
		{
			unchecked
			{
				var hash = 0;
				hash = hash * 31 + ProjectFilePath.GetHashCode();
				hash = hash * 31 + ConnectionString.GetHashCode();
				hash = hash * 31 + DatabaseName.GetHashCode();
				// ExtractMode contributes its underlying int value.
				hash = hash * 31 + (int) ExtractMode;
				return hash;
			}
		}
		
		/// <summary>
		/// Pretty prints this class object field by field.
		/// </summary>
		public void Print(PrettyPrinter printer)
		{
			printer.Println("RdUpdateProjectFromDatabaseParams (");
			using (printer.IndentCookie())
			{
				printer.Print("projectFilePath = "); ProjectFilePath.PrintEx(printer); printer.Println();
				printer.Print("connectionString = "); ConnectionString.PrintEx(printer); printer.Println();
				printer.Print("databaseName = "); DatabaseName.PrintEx(printer); printer.Println();
				printer.Print("extractMode = "); ExtractMode.PrintEx(printer); printer.Println();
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
		public static CtxReadDelegate<RdUpdateProjectFromDatabaseParams> Read = (ctx, reader) =>
		{
			var projectFilePath = reader.ReadString();
			var connectionString = reader.ReadString();
			var databaseName = reader.ReadString();
			// ExtractMode is sent as an int and cast back without a range check; it must stay in
			// step with the (int) cast in Write.
			var extractMode = (RdExtractMode)reader.ReadInt();
			return new RdUpdateProjectFromDatabaseParams(projectFilePath, connectionString, databaseName, extractMode);
		};
		/// <summary>
		/// A structural serializer.
		/// </summary>
		public static CtxWriteDelegate<RdUpdateProjectFromDatabaseParams> Write = (ctx, writer, value) =>
		{
			writer.Write(value.ProjectFilePath);
			writer.Write(value.ConnectionString);
			writer.Write(value.DatabaseName);
			writer.Write((int) value.ExtractMode);
		};
	}
	
	/// <summary>
	/// Session that exposes one remote call, UpdateTarget. It takes an optional operation
	/// environment and returns Unit. The cancel signal is held by the base session.
	/// </summary>
	public sealed class RdUpdateTargetSession : RdSession
	{
		private readonly RdCall<RdOperationEnvironment, Unit> _UpdateTarget;
		public IRdEndpoint<RdOperationEnvironment, Unit> UpdateTarget => _UpdateTarget;
		
		/// <summary>
		/// Read uses this constructor to pass in the call and signal it deserialized. The public
		/// constructor creates new ones instead.
		/// </summary>
		private RdUpdateTargetSession(
			RdCall<RdOperationEnvironment, Unit> updateTarget,
			RdSignal<Unit> cancel
		) : base(cancel)
		{
			if (updateTarget == null) throw new ArgumentNullException("updateTarget");
			// The environment argument may be null, which matches the nullable serializers passed
			// to the call.
			_UpdateTarget = updateTarget; _UpdateTarget.ValueCanBeNull = true;
			// Registered as a bindable child so that the call is bound together with the session.
			BindableChildren.Add(new KeyValuePair<string, object>("updateTarget", _UpdateTarget));
		}
		
		public RdUpdateTargetSession() : this(
			new RdCall<RdOperationEnvironment, Unit>(ReadRdOperationEnvironmentNullable, WriteRdOperationEnvironmentNullable, Serializers.ReadVoid, Serializers.WriteVoid),
			new RdSignal<Unit>(Serializers.ReadVoid, Serializers.WriteVoid)
		) {}

		/// <summary>
		/// Pretty prints this class object field by field.
		/// </summary>
		public override void Print(PrettyPrinter printer)
		{
			printer.Println("RdUpdateTargetSession (");
			using (printer.IndentCookie())
			{
				printer.Print("updateTarget = "); _UpdateTarget.PrintEx(printer); printer.Println();
				printer.Print("cancel = "); _Cancel.PrintEx(printer); printer.Println();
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
		/// This reader and WriteRdOperationEnvironmentNullable must be used as a pair for the
		/// call's argument on both sides.
		/// </summary>
		public static CtxReadDelegate<RdOperationEnvironment> ReadRdOperationEnvironmentNullable = SerializersEx.NullableClass<RdOperationEnvironment>(RdOperationEnvironment.Read);
		/// <summary>
		/// A structural serializer.
		/// </summary>
		public static CtxReadDelegate<RdUpdateTargetSession> Read = (ctx, reader) =>
		{
			var id = RdId.Read(reader);
			// Cancel is read before UpdateTarget because Write sends it first. Swapping the order
			// in only one place misreads both.
			var Cancel = RdSignal<Unit>.Read(ctx, reader, Serializers.ReadVoid, Serializers.WriteVoid);
			var UpdateTarget = RdCall<RdOperationEnvironment, Unit>.Read(ctx, reader, ReadRdOperationEnvironmentNullable, WriteRdOperationEnvironmentNullable, Serializers.ReadVoid, Serializers.WriteVoid);
			return new RdUpdateTargetSession(UpdateTarget, Cancel).WithId(id);
		};
		
		public static CtxWriteDelegate<RdOperationEnvironment> WriteRdOperationEnvironmentNullable = SerializersEx.NullableClass<RdOperationEnvironment>(RdOperationEnvironment.Write);
		/// <summary>
		/// A structural serializer.
		/// </summary>
		public static CtxWriteDelegate<RdUpdateTargetSession> Write = (ctx, writer, value) =>
		{
			value.RdId.Write(writer);
			RdSignal<Unit>.Write(ctx, writer, value._Cancel);
			RdCall<RdOperationEnvironment, Unit>.Write(ctx, writer, value._UpdateTarget);
		};
	}
}
