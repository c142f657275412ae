/*
 * Carries a database error over the Rd protocol as an immutable value made of an error number, an
 * optional state code and a required message. It is one concrete kind of RdError, so it can travel
 * through the polymorphic RdError serializer, while its own Read and Write fix the wire order:
 * number, nullable state code, then message. Equality and hashing use all three fields, and Print
 * drives both the indented debug output and the single-line ToString.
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
	/// <p>An error of the database, with its number and state code.</p>
	/// </summary>
	public sealed class RdDbmsError : RdError, IEquatable<RdDbmsError>
	{
		public int ErrorNumber { get; }
		public string? StateCode { get; }
		public string Message { get; }
		/// <summary>
		/// Only message is checked; a null state code is kept as null, and the error number may be
		/// any int, including zero or negative.
		/// </summary>
		public RdDbmsError(int errorNumber, string? stateCode, string message) : base()
		{
			if (message == null) throw new ArgumentNullException("message");
			ErrorNumber = errorNumber;
			StateCode = stateCode;
			Message = message;
		}
		
		#region Primary constructor
		
		public void Deconstruct(out int errorNumber, out string? stateCode, out string message)
		{
			errorNumber = ErrorNumber;
			stateCode = StateCode;
			message = Message;
		}
		#endregion
		
		#region Equality
		
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// Requires the exact same runtime type, not just an assignable one, before comparing
			// fields.
			if (obj.GetType() != GetType()) return false;
			return Equals((RdDbmsError) obj);
		}
		
		public bool Equals(RdDbmsError? other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// Equals(StateCode, other.StateCode) treats two null state codes as equal, so errors
			// differing only in a missing code still compare equal.
			return ErrorNumber == other.ErrorNumber && Equals(StateCode, other.StateCode) && Equals(Message, other.Message);
		}
		
		public override int GetHashCode()
		{
			unchecked
			{
			    // Folds each field in with multiplier 31 and lets overflow wrap; a null state code
			    // adds 0, so for number 5 and no code the running hash is 5, then 155, then 155 *
			    // 31 plus the message hash.
			    var hash = 0;
			    hash = hash * 31 + ErrorNumber.GetHashCode();
			    hash = hash * 31 + (StateCode != null ? StateCode.GetHashCode() : 0);
			    hash = hash * 31 + Message.GetHashCode();
			    return hash;
			}
		}
		#endregion
		
		#region Printable
		
		public override void Print(PrettyPrinter printer)
		{
			printer.Println("RdDbmsError (");
			using (printer.IndentCookie())
			{
				printer.Print("errorNumber = "); ErrorNumber.PrintEx(printer); printer.Println();
				printer.Print("stateCode = "); StateCode.PrintEx(printer); printer.Println();
				printer.Print("message = "); Message.PrintEx(printer); printer.Println();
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
		/// Reads fields in exactly the order Write emits them; changing one side alone misreads
		/// every later field, and decoded data still passes the constructor's null check on
		/// message.
		/// </summary>
		public static new CtxReadDelegate<RdDbmsError> Read = (ctx, reader) =>
		{
			int errorNumber = reader.ReadInt();
			string? stateCode = ReadStringNullable(ctx, reader);
			string message = reader.ReadString();
			RdDbmsError _result = new RdDbmsError(errorNumber, stateCode, message);
			return _result;
		};
		
		/// <summary>
		/// Read looks this field up only when it runs, after all static initializers are done, so
		/// declaring it below Read is fine.
		/// </summary>
		public static CtxReadDelegate<string?> ReadStringNullable = JetBrains.Rd.Impl.Serializers.ReadString.NullableClass();
		
		public static new CtxWriteDelegate<RdDbmsError> Write = (ctx, writer, value) =>
		{
			// Expects a non-null value, since its properties are read directly.
			writer.Write(value.ErrorNumber);
			WriteStringNullable(ctx, writer, value.StateCode);
			writer.Write(value.Message);
		};
		public static CtxWriteDelegate<string?> WriteStringNullable = JetBrains.Rd.Impl.Serializers.WriteString.NullableClass();
		#endregion
	}
}
