/*
 * Describes one driver property as an immutable value: its name, a description, whether it is
 * required, its current value and an array of allowed choices. Every string and the array must be
 * non-null, and the array is stored as passed, so it is shared with whoever supplied it. Equality
 * and hashing compare choices by content rather than by array reference. Read and Write carry the
 * five fields in declaration order, the choices through string-array delegates.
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
	/// <p>A property the driver knows, with its value for the given URL.</p>
	/// </summary>
	public sealed class RdDriverPropertyInfo : IPrintable, IEquatable<RdDriverPropertyInfo>
	{
		public string Name { get; }
		public string Description { get; }
		public bool Required { get; }
		public string Value { get; }
		public string[] Choices { get; }
		/// <summary>
		/// Null name, description, value or choices throws; empty strings and an empty choices
		/// array are accepted.
		/// </summary>
		public RdDriverPropertyInfo(string name, string description, bool required, string value, string[] choices)
		{
			if (name == null) throw new ArgumentNullException("name");
			if (description == null) throw new ArgumentNullException("description");
			if (value == null) throw new ArgumentNullException("value");
			if (choices == null) throw new ArgumentNullException("choices");
			Name = name;
			Description = description;
			Required = required;
			Value = value;
			// Keeps the caller's array itself, so later changes to that array show through
			// Choices.
			Choices = choices;
		}
		
		#region Primary constructor
		
		public void Deconstruct(out string name, out string description, out bool required, out string value, out string[] choices)
		{
			name = Name;
			description = Description;
			required = Required;
			value = Value;
			choices = Choices;
		}
		#endregion
		
		#region Equality
		
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((RdDriverPropertyInfo) obj);
		}
		
		public bool Equals(RdDriverPropertyInfo? other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// Choices are compared element by element with SequenceEqual, so two separate arrays
			// holding the same strings in the same order are equal, while the same strings in
			// another order are not.
			return Equals(Name, other.Name) && Equals(Description, other.Description) && Required == other.Required && Equals(Value, other.Value) && Choices.SequenceEqual(other.Choices);
		}
		
		public override int GetHashCode()
		{
			unchecked
			{
			    var hash = 0;
			    hash = hash * 31 + Name.GetHashCode();
			    hash = hash * 31 + Description.GetHashCode();
			    hash = hash * 31 + Required.GetHashCode();
			    hash = hash * 31 + Value.GetHashCode();
			    // Choices go through ContentHashCode rather than the array's reference hash, in
			    // step with the element-wise comparison in Equals.
			    hash = hash * 31 + Choices.ContentHashCode();
			    return hash;
			}
		}
		#endregion
		
		#region Printable
		
		public void Print(PrettyPrinter printer)
		{
			printer.Println("RdDriverPropertyInfo (");
			using (printer.IndentCookie())
			{
				printer.Print("name = "); Name.PrintEx(printer); printer.Println();
				printer.Print("description = "); Description.PrintEx(printer); printer.Println();
				printer.Print("required = "); Required.PrintEx(printer); printer.Println();
				printer.Print("value = "); Value.PrintEx(printer); printer.Println();
				printer.Print("choices = "); Choices.PrintEx(printer); printer.Println();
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
		
		public static CtxReadDelegate<RdDriverPropertyInfo> Read = (ctx, reader) =>
		{
			// Fields are read in the order Write emits them: name, description, required, value,
			// then choices.
			string name = reader.ReadString();
			string description = reader.ReadString();
			bool required = reader.ReadBool();
			string value = reader.ReadString();
			string[] choices = ReadStringArray(ctx, reader);
			RdDriverPropertyInfo _result = new RdDriverPropertyInfo(name, description, required, value, choices);
			return _result;
		};
		
		/// <summary>
		/// Read uses this field only when it runs, after all static initializers are done, so it
		/// may be declared after Read.
		/// </summary>
		public static CtxReadDelegate<string[]> ReadStringArray = JetBrains.Rd.Impl.Serializers.ReadString.Array();
		
		public static CtxWriteDelegate<RdDriverPropertyInfo> Write = (ctx, writer, value) =>
		{
			// Expects a non-null value whose strings and array are set, as the constructor already
			// ensures.
			writer.Write(value.Name);
			writer.Write(value.Description);
			writer.Write(value.Required);
			writer.Write(value.Value);
			WriteStringArray(ctx, writer, value.Choices);
		};
		public static CtxWriteDelegate<string[]> WriteStringArray = JetBrains.Rd.Impl.Serializers.WriteString.Array();
		#endregion
	}
}
