/*
 * Defines an immutable error value that carries one message string. It has value equality on that
 * message, pretty printing, and the Read and Write delegates that put it on the wire as a single
 * string.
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
	/// <p>An error of the backend itself.</p>
	/// </summary>
	public sealed class RdApplicationError : RdError, IEquatable<RdApplicationError>
	{
		public string Message { get; }
		public RdApplicationError(string message) : base()
		{
			// Message is required, so GetHashCode below never meets a null message.
			if (message == null) throw new ArgumentNullException("message");
			Message = message;
		}
		
		#region Primary constructor
		
		/// <summary>
		/// Hands back the single field that the constructor takes.
		/// </summary>
		public void Deconstruct(out string message)
		{
			message = Message;
		}
		#endregion
		
		#region Equality
		
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// An object of another runtime type is never equal, even if it carries the same
			// message.
			if (obj.GetType() != GetType()) return false;
			return Equals((RdApplicationError) obj);
		}
		
		public bool Equals(RdApplicationError? other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// Two errors are equal when their messages are equal by ordinal string comparison,
			// case included.
			return Equals(Message, other.Message);
		}
		
		public override int GetHashCode()
		{
			unchecked
			{
			    var hash = 0;
			    // With only one field, the hash reduces to the message's own hash: 0 * 31 + h is
			    // h.
			    hash = hash * 31 + Message.GetHashCode();
			    return hash;
			}
		}
		#endregion
		
		#region Printable
		
		public override void Print(PrettyPrinter printer)
		{
			printer.Println("RdApplicationError (");
			using (printer.IndentCookie())
			{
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
		/// Read mirrors Write: it reads one string and passes it to the constructor, so the message
		/// is all that crosses the wire. A null message read here fails in the constructor.
		/// </summary>
		public static new CtxReadDelegate<RdApplicationError> Read = (ctx, reader) =>
		{
			string message = reader.ReadString();
			RdApplicationError _result = new RdApplicationError(message);
			return _result;
		};
		
		public static new CtxWriteDelegate<RdApplicationError> Write = (ctx, writer, value) =>
		{
			writer.Write(value.Message);
		};
		#endregion
	}
}
