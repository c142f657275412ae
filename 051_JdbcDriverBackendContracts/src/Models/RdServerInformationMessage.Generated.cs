/*
 * Represents one informational message from the server as an immutable value sent over an Rd
 * connection: its text, an optional state code and a number. The constructor requires the text,
 * while the state code may be null. Read and Write keep that split: the text goes through the
 * plain string serializer and the state code through the null-aware one. Equality, hashing and
 * printing cover all three values.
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
	/// <p>An informational message of the server.</p>
	/// </summary>
	public sealed class RdServerInformationMessage : IPrintable, IEquatable<RdServerInformationMessage>
	{
		public string Message { get; }
		public string? StateCode { get; }
		public int Number { get; }
		public RdServerInformationMessage(string message, string? stateCode, int number)
		{
			// This check keeps Message non-null for the object's whole lifetime. GetHashCode and
			// Write rely on that by using Message without a null check.
			if (message == null) throw new ArgumentNullException("message");
			Message = message;
			StateCode = stateCode;
			Number = number;
		}
		
		#region Primary constructor
		
		public void Deconstruct(out string message, out string? stateCode, out int number)
		{
			message = Message;
			stateCode = StateCode;
			number = Number;
		}
		#endregion
		
		#region Equality
		
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((RdServerInformationMessage) obj);
		}
		
		public bool Equals(RdServerInformationMessage? other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// Text and state code compare by exact, case-sensitive content, and two null state
			// codes count as equal.
			return Equals(Message, other.Message) && Equals(StateCode, other.StateCode) && Number == other.Number;
		}
		
		public override int GetHashCode()
		{
			unchecked
			{
			    // For example, with StateCode null and Number 5, the result is (Message hash * 31
			    // + 0) * 31 + 5.
			    var hash = 0;
			    hash = hash * 31 + Message.GetHashCode();
			    hash = hash * 31 + (StateCode != null ? StateCode.GetHashCode() : 0);
			    hash = hash * 31 + Number.GetHashCode();
			    return hash;
			}
		}
		#endregion
		
		#region Printable
		
		public void Print(PrettyPrinter printer)
		{
			printer.Println("RdServerInformationMessage (");
			using (printer.IndentCookie())
			{
				printer.Print("message = "); Message.PrintEx(printer); printer.Println();
				printer.Print("stateCode = "); StateCode.PrintEx(printer); printer.Println();
				printer.Print("number = "); Number.PrintEx(printer); printer.Println();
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
		
		public static CtxReadDelegate<RdServerInformationMessage> Read = (ctx, reader) =>
		{
			// The text is read with the plain, non-nullable string reader, mirroring
			// writer.Write(value.Message) below. If a null string did come back, the constructor
			// would throw ArgumentNullException.
			string message = reader.ReadString();
			string? stateCode = ReadStringNullable(ctx, reader);
			int number = reader.ReadInt();
			RdServerInformationMessage _result = new RdServerInformationMessage(message, stateCode, number);
			return _result;
		};
		
		public static CtxReadDelegate<string?> ReadStringNullable = JetBrains.Rd.Impl.Serializers.ReadString.NullableClass();
		
		/// <summary>
		/// The field order here (message, state code, number) must match Read exactly.
		/// </summary>
		public static CtxWriteDelegate<RdServerInformationMessage> Write = (ctx, writer, value) =>
		{
			writer.Write(value.Message);
			WriteStringNullable(ctx, writer, value.StateCode);
			writer.Write(value.Number);
		};
		public static CtxWriteDelegate<string?> WriteStringNullable = JetBrains.Rd.Impl.Serializers.WriteString.NullableClass();
		#endregion
	}
}
