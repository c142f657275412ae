/*
 * Represents one .sqlproj property as a name paired with an optional value; a null value stays
 * distinct from an empty one. Name travels as a plain string and Value through a nullable-string
 * delegate, in that order, in both Read and Write. Equality and hashing both accept a null Value
 * without throwing.
 */
using System;
using System.Linq;
using global::JetBrains.Annotations;
using global::JetBrains.Collections;
using global::JetBrains.Collections.Viewable;
using global::JetBrains.Core;
using global::JetBrains.Diagnostics;
using global::JetBrains.Lifetimes;
using global::JetBrains.Rd;
using global::JetBrains.Rd.Base;
using global::JetBrains.Rd.Impl;
using global::JetBrains.Rd.Util;
using global::JetBrains.Serialization;
using global::JetBrains.Threading;
namespace JetBrains.Rider.Sqlproj.Worker.Backend.Generated
{
    /// <summary>
    /// <p>Generated from: <code>SqlProjWorkerToBackendModel.kt</code></p>
    /// <summary>Describes a property of .sqlproj file</summary>
    /// </summary>
    public sealed class RdSqlProjectProperty : IPrintable, IEquatable<RdSqlProjectProperty>
    {
        public string Name {get; private set;}
        /// <summary>
        /// May be null; unlike Name it is not checked in the constructor.
        /// </summary>
        public string Value {get; private set;}
        /// <summary>
        /// name must be non-null or ArgumentNullException is thrown; value may be null or empty.
        /// </summary>
        public RdSqlProjectProperty(string name, string value)
        {
            if (name == null) throw new global::System.ArgumentNullException("name");
            Name = name;
            Value = value;
        }
        
        public void Deconstruct(out string name, out string value)
        {
            name = Name;
            value = Value;
        }
        
        
        #region Equals/GetHashCode
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((RdSqlProjectProperty) obj);
        }
        
        public bool Equals(RdSqlProjectProperty other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            
            // Name uses ordinal string.Equals, while Value uses the static Equals, so two null
            // values are equal and null never equals an empty string.
            return Name.Equals(other.Name) && Equals(Value, other.Value);
        }
        
        /// <summary>
        /// A null Value contributes 0, so for a name hashing to n the result is simply n*31,
        /// wrapping on overflow.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hash = 0;
                hash = hash * 31 + Name.GetHashCode();
                hash = hash * 31 + (Value != null ? Value.GetHashCode() : 0);
                return hash;
            }
        }
        #endregion
        
        #region Serializer
        
        public static CtxReadDelegate<RdSqlProjectProperty> Read = (ctx, reader) =>
        {
            var name = reader.ReadString();
            // Value is read through the nullable wrapper, unlike Name above.
            var value = ReadStringNullable(ctx, reader);
            return new RdSqlProjectProperty(name, value);
        };
        
        /// <summary>
        /// NullableClass wraps ReadString so Value can come back null; Name, read with plain
        /// ReadString, must be non-null for the constructor.
        /// </summary>
        public static CtxReadDelegate<string> ReadStringNullable = global::JetBrains.Rd.Impl.SerializersEx.NullableClass(global::JetBrains.Rd.Impl.Serializers.ReadString);
        
        
        /// <summary>
        /// Writes Name, then Value through the nullable wrapper, matching Read's order.
        /// </summary>
        public static CtxWriteDelegate<RdSqlProjectProperty> Write = (ctx, writer, value) =>
        {
            writer.Write(value.Name);
            WriteStringNullable(ctx, writer, value.Value);
        };
        
        public static CtxWriteDelegate<string> WriteStringNullable = global::JetBrains.Rd.Impl.SerializersEx.NullableClass(global::JetBrains.Rd.Impl.Serializers.WriteString);
        
        #endregion
        
        
        #region Pretty printer
        
        public void Print(PrettyPrinter printer)
        {
            printer.Println("RdSqlProjectProperty (");
            using (printer.IndentCookie())
            {
                printer.Print("name = "); Name.PrintEx(printer); printer.Println();
                printer.Print("value = "); Value.PrintEx(printer); printer.Println();;
            }
            printer.Print(")");
        }
        
        
        
        public override string ToString()
        {
            SingleLinePrettyPrinter printer = new SingleLinePrettyPrinter();
            Print(printer);
            return printer.ToString();
        }
        #endregion
        
        
    }
}
