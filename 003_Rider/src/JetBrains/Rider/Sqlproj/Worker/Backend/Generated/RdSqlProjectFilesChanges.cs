/*
 * Groups the file-level edits of a .sqlproj into two lists. One holds the SQL files to create,
 * each a full RdSqlProjectFile; the other holds the file paths to delete, as plain strings. Read
 * and Write handle the create list before the delete list, each through a list delegate built from
 * the element type's own reader or writer. Equality compares both lists element by element in
 * order, and the hash combines their content hashes.
 */
using System;
using System.Collections.Generic;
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
    /// <summary>Describes changes in .sqlproj file</summary>
    /// </summary>
    public sealed class RdSqlProjectFilesChanges : IPrintable, IEquatable<RdSqlProjectFilesChanges>
    {
        /// <summary>
        /// Kept by reference from the constructor, so later edits to this list change this object's
        /// equality and hash.
        /// </summary>
        public List<RdSqlProjectFile> FilesToCreate {get; private set;}
        public List<string> FilesToDelete {get; private set;}
        /// <summary>
        /// Both lists must be non-null (ArgumentNullException otherwise); an empty list simply
        /// means nothing to create or nothing to delete.
        /// </summary>
        public RdSqlProjectFilesChanges(List<RdSqlProjectFile> filesToCreate, List<string> filesToDelete)
        {
            if (filesToCreate == null) throw new global::System.ArgumentNullException("filesToCreate");
            if (filesToDelete == null) throw new global::System.ArgumentNullException("filesToDelete");
            FilesToCreate = filesToCreate;
            FilesToDelete = filesToDelete;
        }
        
        public void Deconstruct(out List<RdSqlProjectFile> filesToCreate, out List<string> filesToDelete)
        {
            filesToCreate = FilesToCreate;
            filesToDelete = FilesToDelete;
        }
        
        
        #region Equals/GetHashCode
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((RdSqlProjectFilesChanges) obj);
        }
        
        public bool Equals(RdSqlProjectFilesChanges other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            
            // The && stops at the first mismatch, so the delete lists are compared only when the
            // create lists match; order matters, so [a, b] and [b, a] are different.
            return FilesToCreate.SequenceEqual(other.FilesToCreate) && FilesToDelete.SequenceEqual(other.FilesToDelete);
        }
        
        /// <summary>
        /// Same 31-multiplier scheme: with create hash c and delete hash d the result is c*31 + d,
        /// wrapping on overflow inside unchecked.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hash = 0;
                hash = hash * 31 + FilesToCreate.ContentHashCode();
                hash = hash * 31 + FilesToDelete.ContentHashCode();
                return hash;
            }
        }
        #endregion
        
        #region Serializer
        
        /// <summary>
        /// Reads the create list, then the delete list, in the order Write emits them.
        /// </summary>
        public static CtxReadDelegate<RdSqlProjectFilesChanges> Read = (ctx, reader) =>
        {
            var filesToCreate = ReadRdSqlProjectFileList(ctx, reader);
            var filesToDelete = ReadStringList(ctx, reader);
            return new RdSqlProjectFilesChanges(filesToCreate, filesToDelete);
        };
        
        /// <summary>
        /// Element reader taken from RdSqlProjectFile.Read when this type is initialized, so that
        /// field must be set by then.
        /// </summary>
        public static CtxReadDelegate<List<RdSqlProjectFile>> ReadRdSqlProjectFileList = global::JetBrains.Rd.Impl.SerializersEx.List(global::JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectFile.Read);
        
        /// <summary>
        /// Delete entries use ReadString, and the constructor requires the resulting list itself to
        /// be non-null.
        /// </summary>
        public static CtxReadDelegate<List<string>> ReadStringList = global::JetBrains.Rd.Impl.SerializersEx.List(global::JetBrains.Rd.Impl.Serializers.ReadString);
        
        
        /// <summary>
        /// Mirrors Read: create list first, then delete list; value must be non-null.
        /// </summary>
        public static CtxWriteDelegate<RdSqlProjectFilesChanges> Write = (ctx, writer, value) =>
        {
            WriteRdSqlProjectFileList(ctx, writer, value.FilesToCreate);
            WriteStringList(ctx, writer, value.FilesToDelete);
        };
        
        public static CtxWriteDelegate<List<RdSqlProjectFile>> WriteRdSqlProjectFileList = global::JetBrains.Rd.Impl.SerializersEx.List(global::JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectFile.Write);
        
        public static CtxWriteDelegate<List<string>> WriteStringList = global::JetBrains.Rd.Impl.SerializersEx.List(global::JetBrains.Rd.Impl.Serializers.WriteString);
        
        #endregion
        
        
        #region Pretty printer
        
        /// <summary>
        /// Each list is printed through PrintEx on its own indented line.
        /// </summary>
        public void Print(PrettyPrinter printer)
        {
            printer.Println("RdSqlProjectFilesChanges (");
            using (printer.IndentCookie())
            {
                printer.Print("filesToCreate = "); FilesToCreate.PrintEx(printer); printer.Println();
                printer.Print("filesToDelete = "); FilesToDelete.PrintEx(printer); printer.Println();;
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
