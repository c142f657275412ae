/*
 * Holds one file of a SQL project, its path and its full content, as an immutable value that
 * compares by content and travels over the Rd protocol. The constructor refuses null. Equals and
 * GetHashCode go by both strings, and Print and ToString render them. The static Read and Write
 * delegates carry the file on the wire, path first and content second.
 */
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Serialization;
using JetBrains.Rd.Util;
using System;

#pragma warning disable 1591

namespace JetBrains.Rider.Model.BackendToSqlProjWorkerModel
{
    /// <summary>
    /// <p>Represents an update for a file that is part of the SQL project.</p>
    /// </summary>
    public sealed class RdSqlProjectUpdateFile : IPrintable, IEquatable<RdSqlProjectUpdateFile>
    {
        [JetBrains.Annotations.NotNull]
        public string Path { get; private set; }
        [JetBrains.Annotations.NotNull]
        public string Content { get; private set; }
        
        public RdSqlProjectUpdateFile([JetBrains.Annotations.NotNull] string path, [JetBrains.Annotations.NotNull] string content)
        {
            // Null is refused for both fields, so every instance holds two strings and Equals,
            // GetHashCode and Print need no null checks; empty strings are accepted.
            if (path == null) throw new System.ArgumentNullException("path");
            if (content == null) throw new System.ArgumentNullException("content");
            Path = path;
            Content = content;
        }
        public void Deconstruct([JetBrains.Annotations.NotNull] out string path, [JetBrains.Annotations.NotNull] out string content)
        {
            path = Path;
            content = Content;
        }
        
        #region Equals
        
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact runtime type must match, so an object of any other type is unequal before
            // the cast is reached.
            if (obj.GetType() != GetType()) return false;
            return Equals((RdSqlProjectUpdateFile) obj);
        }
        public bool Equals(RdSqlProjectUpdateFile other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // String == compares ordinally and case-sensitively, so two paths that differ only in
            // letter case count as different files.
            return Path == other.Path && Content == other.Content;
        }
        public override int GetHashCode()
        {
            unchecked
            {
                var hash = 0;
                // Overflow wraps inside unchecked; for a path hash of 2 and a content hash of 5,
                // the result is (0*31+2)*31+5 = 67.
                hash = hash * 31 + (Path.GetHashCode());
                hash = hash * 31 + (Content.GetHashCode());
                return hash;
            }
        }
        #endregion
        #region Printable
        public void Print(PrettyPrinter printer)
        {
            printer.Println("RdSqlProjectUpdateFile (");
            using (printer.IndentCookie()) 
            {
                printer.Print("path = "); Path.PrintEx(printer); printer.Println();
                printer.Print("content = "); Content.PrintEx(printer); printer.Println();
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
        
        public static CtxReadDelegate<RdSqlProjectUpdateFile> Read = (ctx, reader) =>
        {
            // Fields are read in the order Write emits them, path then content; if the reader
            // yields null, the constructor throws ArgumentNullException.
            var path = reader.ReadString();
            var content = reader.ReadString();
            return new RdSqlProjectUpdateFile(path, content);
        };
        
        public static CtxWriteDelegate<RdSqlProjectUpdateFile> Write = (ctx, writer, value) =>
        {
            writer.Write(value.Path);
            writer.Write(value.Content);
        };
    }
}
