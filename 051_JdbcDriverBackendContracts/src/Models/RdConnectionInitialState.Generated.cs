/*
 * Describes a connection's settings at creation: an auto-commit flag, two ints for isolation level
 * and holdability, an optional catalog and an optional state. It also carries the integer Id
 * inherited from RdEntityCreated. It is an immutable value that compares, hashes, prints and
 * streams all six fields. Id is passed to the base constructor and always comes last: in
 * Deconstruct, Equals, the hash, Print and the wire order.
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
	/// <p>The settings of a connection just opened.</p>
	/// </summary>
	public sealed class RdConnectionInitialState : RdEntityCreated, IEquatable<RdConnectionInitialState>
	{
		public bool AutoCommitEnabled { get; }
		public int IsolationLevel { get; }
		public int Holdability { get; }
		public string? Catalog { get; }
		public string? State { get; }
		/// <summary>
		/// Id goes to the base constructor, and the other fields are stored as given, with no range
		/// check on the two ints.
		/// </summary>
		public RdConnectionInitialState(bool autoCommitEnabled, int isolationLevel, int holdability, string? catalog, string? state, int id) : base(id)
		{
			AutoCommitEnabled = autoCommitEnabled;
			IsolationLevel = isolationLevel;
			Holdability = holdability;
			Catalog = catalog;
			State = state;
		}
		
		#region Primary constructor
		
		public void Deconstruct(out bool autoCommitEnabled, out int isolationLevel, out int holdability, out string? catalog, out string? state, out int id)
		{
			autoCommitEnabled = AutoCommitEnabled;
			isolationLevel = IsolationLevel;
			holdability = Holdability;
			catalog = Catalog;
			state = State;
			id = Id;
		}
		#endregion
		
		#region Equality
		
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((RdConnectionInitialState) obj);
		}
		
		public bool Equals(RdConnectionInitialState? other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// Id is compared along with the settings, so two states with identical settings but
			// different ids are not equal.
			return AutoCommitEnabled == other.AutoCommitEnabled && IsolationLevel == other.IsolationLevel && Holdability == other.Holdability && Equals(Catalog, other.Catalog) && Equals(State, other.State) && Id == other.Id;
		}
		
		public override int GetHashCode()
		{
			unchecked
			{
			    var hash = 0;
			    // Worked example with false, 2, 1, null, null and id 5: the steps give 0, 2, 63,
			    // 1953, 60543 and finally 60543 * 31 + 5 = 1876838. This works because false
			    // hashes to 0, an int hashes to itself and null adds 0.
			    hash = hash * 31 + AutoCommitEnabled.GetHashCode();
			    hash = hash * 31 + IsolationLevel.GetHashCode();
			    hash = hash * 31 + Holdability.GetHashCode();
			    hash = hash * 31 + (Catalog != null ? Catalog.GetHashCode() : 0);
			    hash = hash * 31 + (State != null ? State.GetHashCode() : 0);
			    hash = hash * 31 + Id.GetHashCode();
			    return hash;
			}
		}
		#endregion
		
		#region Printable
		
		/// <summary>
		/// Overrides the base Print so the derived fields appear, with the inherited id printed
		/// last.
		/// </summary>
		public override void Print(PrettyPrinter printer)
		{
			printer.Println("RdConnectionInitialState (");
			using (printer.IndentCookie())
			{
				printer.Print("autoCommitEnabled = "); AutoCommitEnabled.PrintEx(printer); printer.Println();
				printer.Print("isolationLevel = "); IsolationLevel.PrintEx(printer); printer.Println();
				printer.Print("holdability = "); Holdability.PrintEx(printer); printer.Println();
				printer.Print("catalog = "); Catalog.PrintEx(printer); printer.Println();
				printer.Print("state = "); State.PrintEx(printer); printer.Println();
				printer.Print("id = "); Id.PrintEx(printer); printer.Println();
			}
			printer.Print(")");
		}
		
		public override string ToString()
		{
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}
		#endregion
		
		#region Serializer
		
		/// <summary>
		/// Declared new because static members are not dispatched through the base type. Code that
		/// needs this type must name this Read explicitly. Fields are read in the order bool, int,
		/// int, nullable string, nullable string, then id.
		/// </summary>
		public static new CtxReadDelegate<RdConnectionInitialState> Read = (ctx, reader) =>
		{
			bool autoCommitEnabled = reader.ReadBool();
			int isolationLevel = reader.ReadInt();
			int holdability = reader.ReadInt();
			string? catalog = ReadStringNullable(ctx, reader);
			string? state = ReadStringNullable(ctx, reader);
			int id = reader.ReadInt();
			RdConnectionInitialState _result = new RdConnectionInitialState(autoCommitEnabled, isolationLevel, holdability, catalog, state, id);
			return _result;
		};
		
		public static CtxReadDelegate<string?> ReadStringNullable = JetBrains.Rd.Impl.Serializers.ReadString.NullableClass();
		
		/// <summary>
		/// Writes the same six values in the order Read expects, with the inherited Id last.
		/// </summary>
		public static new CtxWriteDelegate<RdConnectionInitialState> Write = (ctx, writer, value) =>
		{
			writer.Write(value.AutoCommitEnabled);
			writer.Write(value.IsolationLevel);
			writer.Write(value.Holdability);
			WriteStringNullable(ctx, writer, value.Catalog);
			WriteStringNullable(ctx, writer, value.State);
			writer.Write(value.Id);
		};
		public static CtxWriteDelegate<string?> WriteStringNullable = JetBrains.Rd.Impl.Serializers.WriteString.NullableClass();
		#endregion
	}
}
