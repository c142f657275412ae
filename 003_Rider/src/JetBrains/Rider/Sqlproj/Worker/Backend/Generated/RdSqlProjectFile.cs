/*
 * Describes one SQL file to create: its path and text, plus two optional settings,
 * QuotedIdentifier and AnsiNulls. Each setting may be true, false or unset. Read and Write move
 * the four fields in a fixed order (path, text, quoted identifier, ANSI nulls). The two settings
 * pass through nullable-bool delegates, so an unset value stays unset across the wire. Equality
 * compares all four fields, with strings compared ordinally, and the hash is built from the same
 * fields.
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
    /// <summary>Describes an SQL file to create</summary>
    /// </summary>
    public sealed class RdSqlProjectFile : IPrintable, IEquatable<RdSqlProjectFile>
    {
        public string Path {get; private set;}
        public string Text {get; private set;}
        /// <summary>
        /// Null means the setting is unspecified; it is kept as null rather than being turned into
        /// false.
        /// </summary>
        public bool? QuotedIdentifier {get; private set;}
        public bool? AnsiNulls {get; private set;}
        /// <summary>
        /// path and text must be non-null or ArgumentNullException is thrown, though an empty
        /// string is accepted; the two settings are not checked.
        /// </summary>
        public RdSqlProjectFile(string path, string text, bool? quotedIdentifier, bool? ansiNulls)
        {
            if (path == null) throw new global::System.ArgumentNullException("path");
            if (text == null) throw new global::System.ArgumentNullException("text");
            Path = path;
            Text = text;
            QuotedIdentifier = quotedIdentifier;
            AnsiNulls = ansiNulls;
        }
        
        public void Deconstruct(out string path, out string text, out bool? quotedIdentifier, out bool? ansiNulls)
        {
            path = Path;
            text = Text;
            quotedIdentifier = QuotedIdentifier;
            ansiNulls = AnsiNulls;
        }
        
        
        #region Equals/GetHashCode
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((RdSqlProjectFile) obj);
        }
        
        public bool Equals(RdSqlProjectFile other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            
            // string.Equals is ordinal and case-sensitive, so paths that differ only in letter
            // case are unequal; the static Equals treats two nulls as equal but null and false as
            // different.
            return Path.Equals(other.Path) && Text.Equals(other.Text) && Equals(QuotedIdentifier, other.QuotedIdentifier) && Equals(AnsiNulls, other.AnsiNulls);
        }
        
        /// <summary>
        /// An unset setting contributes 0 because Nullable&lt;bool&gt;.GetHashCode returns 0
        /// without a value, and false also hashes to 0, so null and false give the same hash here
        /// while Equals still separates them.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hash = 0;
                hash = hash * 31 + Path.GetHashCode();
                hash = hash * 31 + Text.GetHashCode();
                hash = hash * 31 + QuotedIdentifier.GetHashCode();
                hash = hash * 31 + AnsiNulls.GetHashCode();
                return hash;
            }
        }
        #endregion
        
        #region Serializer
        
        /// <summary>
        /// Fields are read in Write's order; a different order on either side would put the text
        /// into Path and so on.
        /// </summary>
        public static CtxReadDelegate<RdSqlProjectFile> Read = (ctx, reader) =>
        {
            var path = reader.ReadString();
            var text = reader.ReadString();
            var quotedIdentifier = ReadBoolNullable(ctx, reader);
            var ansiNulls = ReadBoolNullable(ctx, reader);
            return new RdSqlProjectFile(path, text, quotedIdentifier, ansiNulls);
        };
        
        /// <summary>
        /// Wraps ReadBool so the result type is bool?, letting an unset setting come back as null.
        /// </summary>
        public static CtxReadDelegate<System.Nullable<bool>> ReadBoolNullable = global::JetBrains.Rd.Impl.SerializersEx.NullableStruct(global::JetBrains.Rd.Impl.Serializers.ReadBool);
        
        
        /// <summary>
        /// Path and Text go out as plain strings, matching the constructor's rule that neither can
        /// be null.
        /// </summary>
        public static CtxWriteDelegate<RdSqlProjectFile> Write = (ctx, writer, value) =>
        {
            writer.Write(value.Path);
            writer.Write(value.Text);
            WriteBoolNullable(ctx, writer, value.QuotedIdentifier);
            WriteBoolNullable(ctx, writer, value.AnsiNulls);
        };
        
        public static CtxWriteDelegate<System.Nullable<bool>> WriteBoolNullable = global::JetBrains.Rd.Impl.SerializersEx.NullableStruct(global::JetBrains.Rd.Impl.Serializers.WriteBool);
        
        #endregion
        
        
        #region Pretty printer
        
        public void Print(PrettyPrinter printer)
        {
            printer.Println("RdSqlProjectFile (");
            using (printer.IndentCookie())
            {
                printer.Print("path = "); Path.PrintEx(printer); printer.Println();
                printer.Print("text = "); Text.PrintEx(printer); printer.Println();
                printer.Print("quotedIdentifier = "); QuotedIdentifier.PrintEx(printer); printer.Println();
                printer.Print("ansiNulls = "); AnsiNulls.PrintEx(printer); printer.Println();;
            }
            printer.Print(")");
        }
        
        
        
        /// <summary>
        /// Reuses Print with a single-line printer.
        /// </summary>
        public override string ToString()
        {
            SingleLinePrettyPrinter printer = new SingleLinePrettyPrinter();
            Print(printer);
            return printer.ToString();
        }
        #endregion
        
        
    }
}
