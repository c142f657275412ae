/*
 * Represents one key/value connection property as a value object in which the key may be null but
 * the value may not. Equality and hashing cover both fields. Read and Write stream the nullable
 * key first and then the value as a plain string.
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
	/// <p>One connection property given by the frontend.</p>
	/// </summary>
	public sealed class RdConnectionProperty : IPrintable, IEquatable<RdConnectionProperty>
	{
		public string? Key { get; }
		public string Value { get; }
		public RdConnectionProperty(string? key, string value)
		{
			// Only Value is checked, so a null key is accepted and kept as null.
			if (value == null) throw new ArgumentNullException("value");
			Key = key;
			Value = value;
		}
		
		#region Primary constructor
		
		public void Deconstruct(out string? key, out string value)
		{
			key = Key;
			value = Value;
		}
		#endregion
		
		#region Equality
		
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((RdConnectionProperty) obj);
		}
		
		public bool Equals(RdConnectionProperty? other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// A null key matches only another null key, so a property without a key never equals
			// one whose key is an empty string.
			return Equals(Key, other.Key) && Equals(Value, other.Value);
		}
		
		public override int GetHashCode()
		{
			unchecked
			{
			    var hash = 0;
			    // With a null key the first step adds 0, so the hash is just Value's hash. For
			    // example, a value hashing to 7 gives 0 * 31 + 7 = 7.
			    hash = hash * 31 + (Key != null ? Key.GetHashCode() : 0);
			    hash = hash * 31 + Value.GetHashCode();
			    return hash;
			}
		}
		#endregion
		
		#region Printable
		
		public void Print(PrettyPrinter printer)
		{
			printer.Println("RdConnectionProperty (");
			using (printer.IndentCookie())
			{
				printer.Print("key = "); Key.PrintEx(printer); printer.Println();
				printer.Print("value = "); Value.PrintEx(printer); printer.Println();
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
		
		public static CtxReadDelegate<RdConnectionProperty> Read = (ctx, reader) =>
		{
			// The key goes through the nullable string reader and the value through the plain one,
			// and Write must keep the same order.
			string? key = ReadStringNullable(ctx, reader);
			string value = reader.ReadString();
			RdConnectionProperty _result = new RdConnectionProperty(key, value);
			return _result;
		};
		
		public static CtxReadDelegate<string?> ReadStringNullable = JetBrains.Rd.Impl.Serializers.ReadString.NullableClass();
		
		public static CtxWriteDelegate<RdConnectionProperty> Write = (ctx, writer, value) =>
		{
			WriteStringNullable(ctx, writer, value.Key);
			writer.Write(value.Value);
		};
		public static CtxWriteDelegate<string?> WriteStringNullable = JetBrains.Rd.Impl.Serializers.WriteString.NullableClass();
		#endregion
	}
}
