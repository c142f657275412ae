/*
 * Holds one named variable with an optional default value and an optional local value as an
 * immutable value that can be sent over the Rd protocol. The constructor fills three read-only
 * properties; equality and hashing compare them by value; Print and ToString render them as text;
 * and the static Read and Write delegates serialize them. Read and Write must visit the fields in
 * the same order, name first, or the two sides of the wire misparse each other.
 */
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Util;
using JetBrains.Rd.Text;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Serialization;
using JetBrains.Serialization;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Rider.Sqlproj.Worker.Backend.Generated;
using JetBrains.Lifetimes;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.dataStructures;
using JetBrains.Util.Util;
using System;

#pragma warning disable CS0169, CS8618

namespace JetBrains.Rider.Sqlproj.Worker.Backend.Generated
{
	public sealed class RdSqlCmdVariable : IPrintable, IEquatable<RdSqlCmdVariable>
	{
		
		[JetBrains.Annotations.NotNullAttribute] 		
		public String Name
		{
			get;
			private set;
		}
		
		[JetBrains.Annotations.CanBeNullAttribute] 		
		public String DefaultValue
		{
			get;
			private set;
		}
		
		[JetBrains.Annotations.CanBeNullAttribute] 		
		public String LocalValue
		{
			get;
			private set;
		}
		/// <summary>
		/// Only name is checked and a null throws ArgumentNullException; either value may be null
		/// and is stored as given.
		/// </summary>
		public RdSqlCmdVariable([JetBrains.Annotations.NotNullAttribute] String name, [JetBrains.Annotations.CanBeNullAttribute] String defaultValue, [JetBrains.Annotations.CanBeNullAttribute] String localValue)
		{
			if (name == null) throw new System.ArgumentNullException("name");
			
			Name = name;
			DefaultValue = defaultValue;
			LocalValue = localValue;
		}
		/// <summary>
		/// Lets callers unpack the properties in constructor order, as in var (name, defaultValue,
		/// localValue) = variable.
		/// </summary>
		public void Deconstruct([JetBrains.Annotations.NotNullAttribute] out String name, [JetBrains.Annotations.CanBeNullAttribute] out String defaultValue, [JetBrains.Annotations.CanBeNullAttribute] out String localValue)
		{
			name = Name;
			defaultValue = DefaultValue;
			localValue = LocalValue;
		}
		
		
		
		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((RdSqlCmdVariable)obj);
		}
		
		public bool Equals(RdSqlCmdVariable other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			
			// Strings compare ordinally; the static Equals(object, object) treats two nulls as
			// equal and a null against text as different.
			return Name == other.Name && Equals(DefaultValue, other.DefaultValue) && Equals(LocalValue, other.LocalValue);
		}
		
		[System.Diagnostics.Contracts.Pure]
		public override int GetHashCode()
		{
			unchecked
			{
				// Each field is folded in with a factor of 31 and a null value adds 0, so with
				// both values null the result is 961 times the name's hash, wrapping on overflow.
				var hash = 0;
				hash = hash * 31 + Name.GetHashCode();
				hash = hash * 31 + (DefaultValue != null ? DefaultValue.GetHashCode() : 0);
				hash = hash * 31 + (LocalValue != null ? LocalValue.GetHashCode() : 0);
				return hash;
			}
		}
		/// <summary>
		/// Writes one indented line per field; ToString reuses this with a single-line printer.
		/// </summary>
		public void Print(PrettyPrinter printer)
		{
			printer.Println("RdSqlCmdVariable (");
			using (printer.IndentCookie()) 
			{
				printer.Print("name = "); Name.PrintEx(printer); printer.Println();
				printer.Print("defaultValue = "); DefaultValue.PrintEx(printer); printer.Println();
				printer.Print("localValue = "); LocalValue.PrintEx(printer); printer.Println();
			}
			printer.Print(")");
		}
		
		
		
		public override string ToString()
		{
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}
		
		public static CtxReadDelegate<RdSqlCmdVariable> Read = (ctx, reader) =>
		{
			var readname = reader.ReadString();
			var defaultValue = ReadStringNullable(ctx, reader);
			var localValue = ReadStringNullable(ctx, reader);
			return new RdSqlCmdVariable(readname, defaultValue, localValue);
		};
		
		/// <summary>
		/// Static fields initialize in textual order, but Read only looks this field up when it
		/// runs, after type initialization, so declaring it below Read works.
		/// </summary>
		public static CtxReadDelegate<String> ReadStringNullable = SerializersEx.NullableClass(Serializers.ReadString);
		
		/// <summary>
		/// Writes in the order Read consumes; value must not be null because its properties are
		/// read directly.
		/// </summary>
		public static CtxWriteDelegate<RdSqlCmdVariable> Write = (ctx, writer, value) =>
		{
			writer.Write(value.Name);
			WriteStringNullable(ctx, writer, value.DefaultValue);
			WriteStringNullable(ctx, writer, value.LocalValue);
		};
		
		
		/// <summary>
		/// Wraps the string writer so a null DefaultValue or LocalValue can be written;
		/// ReadStringNullable is its counterpart.
		/// </summary>
		public static CtxWriteDelegate<String> WriteStringNullable = SerializersEx.NullableClass(Serializers.WriteString);
	}
}
