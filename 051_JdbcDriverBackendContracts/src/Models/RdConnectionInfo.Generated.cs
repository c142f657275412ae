/*
 * Holds a required URL and an optional list of connection properties as one value that can be
 * compared, hashed, printed and sent over the Rd protocol. Read takes the URL as a plain string
 * and the list through a nullable list serializer built from RdConnectionProperty's own Read.
 * Write follows the same order. Equality compares the lists element by element, so two infos built
 * from separate but equal lists still match.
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
	/// <p>The URL and properties to connect with.</p>
	/// </summary>
	public sealed class RdConnectionInfo : IPrintable, IEquatable<RdConnectionInfo>
	{
		public string Url { get; }
		public List<RdConnectionProperty>? Properties { get; }
		public RdConnectionInfo(string url, List<RdConnectionProperty>? properties)
		{
			// Url is mandatory and throws on null. The list is stored as the same reference that
			// was passed in, so changing that list afterwards changes what Equals and GetHashCode
			// report.
			if (url == null) throw new ArgumentNullException("url");
			Url = url;
			Properties = properties;
		}
		
		#region Primary constructor
		
		public void Deconstruct(out string url, out List<RdConnectionProperty>? properties)
		{
			url = Url;
			properties = Properties;
		}
		#endregion
		
		#region Equality
		
		public override bool Equals(object? obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((RdConnectionInfo) obj);
		}
		
		public bool Equals(RdConnectionInfo? other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// A null list equals only another null list, and an empty list does not equal null.
			// Otherwise SequenceEqual compares the properties in order using their own Equals, so
			// the same properties in a different order do not match.
			return Equals(Url, other.Url) && (Properties == null ? other.Properties == null : other.Properties != null && Properties.SequenceEqual(other.Properties));
		}
		
		public override int GetHashCode()
		{
			unchecked
			{
			    var hash = 0;
			    hash = hash * 31 + Url.GetHashCode();
			    // A null list adds 0; otherwise ContentHashCode represents the list, pairing with
			    // the element-wise comparison in Equals.
			    hash = hash * 31 + (Properties != null ? Properties.ContentHashCode() : 0);
			    return hash;
			}
		}
		#endregion
		
		#region Printable
		
		public void Print(PrettyPrinter printer)
		{
			printer.Println("RdConnectionInfo (");
			using (printer.IndentCookie())
			{
				printer.Print("url = "); Url.PrintEx(printer); printer.Println();
				printer.Print("properties = "); Properties.PrintEx(printer); printer.Println();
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
		
		public static CtxReadDelegate<RdConnectionInfo> Read = (ctx, reader) =>
		{
			// The URL is read with the plain string reader, matching the null check in the
			// constructor.
			string url = reader.ReadString();
			List<RdConnectionProperty>? properties = ReadRdConnectionPropertyListNullable(ctx, reader);
			RdConnectionInfo _result = new RdConnectionInfo(url, properties);
			return _result;
		};
		
		/// <summary>
		/// List() turns the element reader into a reader for a sequence of properties, and
		/// NullableClass wraps that so a null list can be streamed.
		/// </summary>
		public static CtxReadDelegate<List<RdConnectionProperty>?> ReadRdConnectionPropertyListNullable = RdConnectionProperty.Read.List().NullableClass();
		
		public static CtxWriteDelegate<RdConnectionInfo> Write = (ctx, writer, value) =>
		{
			writer.Write(value.Url);
			WriteRdConnectionPropertyListNullable(ctx, writer, value.Properties);
		};
		public static CtxWriteDelegate<List<RdConnectionProperty>?> WriteRdConnectionPropertyListNullable = RdConnectionProperty.Write.List().NullableClass();
		#endregion
	}
}
