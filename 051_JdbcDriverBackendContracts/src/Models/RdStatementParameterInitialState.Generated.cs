/*
 * Holds the immutable starting state of a statement parameter: an optional input value, an
 * optional out-parameter type and the entity id passed to the RdEntityCreated base. Equality and
 * hashing cover all three values. The serializers move them in the order value, out type, id. Read
 * and Write are declared new, so they hide the base type's static members of the same name, and
 * the pair that gets used depends on the static type named in the call.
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
	/// <p>The value and out type a parameter is created with.</p>
	/// </summary>
	public sealed class RdStatementParameterInitialState : RdEntityCreated, IEquatable<RdStatementParameterInitialState>
	{
		public RdSetValueRequest? InputValue { get; }
		public int? OutParameterType { get; }
		public RdStatementParameterInitialState(RdSetValueRequest? inputValue, int? outParameterType, int id) : base(id)
		{
			InputValue = inputValue;
			OutParameterType = outParameterType;
		}
		
		#region Primary constructor
		
		/// <summary>
		/// Deconstruct yields the values in constructor order, with the id last.
		/// </summary>
		public void Deconstruct(out RdSetValueRequest? inputValue, out int? outParameterType, out int id)
		{
			inputValue = InputValue;
			outParameterType = OutParameterType;
			id = Id;
		}
		#endregion
		
		#region Equality
		
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// The runtime types must match exactly, so an instance never equals an object of
			// another type, even one with the same values.
			if (obj.GetType() != GetType()) return false;
			return Equals((RdStatementParameterInitialState) obj);
		}
		
		public bool Equals(RdStatementParameterInitialState? other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// Equals(object, object) makes two null input values equal and uses the value's own
			// Equals otherwise. The int? comparison also treats two nulls as equal.
			return Equals(InputValue, other.InputValue) && OutParameterType == other.OutParameterType && Id == other.Id;
		}
		
		public override int GetHashCode()
		{
			unchecked
			{
			    var hash = 0;
			    // Each value folds in as hash * 31 + its hash, and a null counts as 0. For a null
			    // input value, out type 4 and id 7, the running value goes 0, then 4, then 4 * 31
			    // + 7 = 131.
			    hash = hash * 31 + (InputValue != null ? InputValue.GetHashCode() : 0);
			    hash = hash * 31 + OutParameterType.GetHashCode();
			    hash = hash * 31 + Id.GetHashCode();
			    return hash;
			}
		}
		#endregion
		
		#region Printable
		
		public override void Print(PrettyPrinter printer)
		{
			printer.Println("RdStatementParameterInitialState (");
			using (printer.IndentCookie())
			{
				printer.Print("inputValue = "); InputValue.PrintEx(printer); printer.Println();
				printer.Print("outParameterType = "); OutParameterType.PrintEx(printer); printer.Println();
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
		
		public static new CtxReadDelegate<RdStatementParameterInitialState> Read = (ctx, reader) =>
		{
			// Values are read in exactly the order Write writes them. The id comes last and is
			// read as a plain int.
			RdSetValueRequest? inputValue = ReadRdSetValueRequestNullable(ctx, reader);
			int? outParameterType = ReadIntNullable(ctx, reader);
			int id = reader.ReadInt();
			RdStatementParameterInitialState _result = new RdStatementParameterInitialState(inputValue, outParameterType, id);
			return _result;
		};
		
		/// <summary>
		/// These readers are declared after Read. That works because the lambda reads them only
		/// when it runs, which is after static initialization has set them.
		/// </summary>
		public static CtxReadDelegate<RdSetValueRequest?> ReadRdSetValueRequestNullable = RdSetValueRequest.Read.NullableClass();
		public static CtxReadDelegate<int?> ReadIntNullable = JetBrains.Rd.Impl.Serializers.ReadInt.NullableStruct();
		
		public static new CtxWriteDelegate<RdStatementParameterInitialState> Write = (ctx, writer, value) =>
		{
			WriteRdSetValueRequestNullable(ctx, writer, value.InputValue);
			WriteIntNullable(ctx, writer, value.OutParameterType);
			writer.Write(value.Id);
		};
		public static CtxWriteDelegate<RdSetValueRequest?> WriteRdSetValueRequestNullable = RdSetValueRequest.Write.NullableClass();
		public static CtxWriteDelegate<int?> WriteIntNullable = JetBrains.Rd.Impl.Serializers.WriteInt.NullableStruct();
		#endregion
	}
}
