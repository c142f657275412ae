/*
 * Holds the full set of changes to an SQL project in three parts (file changes, property changes
 * and SQLCMD variable changes) and carries them across the protocol. Read and Write handle the
 * parts in the same order: files, then properties, then variables. Both sides must keep that
 * order, or the stream is read into the wrong parts. Equality and hashing compare by content,
 * recursing into the nested change objects and comparing the property list element by element in
 * order. Print produces an indented multi-line dump, and ToString reuses it with a single-line
 * printer.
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
    /// <summary>Describes the resulting changes in SQL project</summary>
    /// </summary>
    public sealed class RdSqlProjectChanges : IPrintable, IEquatable<RdSqlProjectChanges>
    {
        public RdSqlProjectFilesChanges FilesChanges {get; private set;}
        /// <summary>
        /// The constructor stores this list by reference, so adding to or removing from it later
        /// changes this object's equality and hash code; the private setter only stops the property
        /// itself from being reassigned.
        /// </summary>
        public List<RdSqlProjectProperty> PropertiesChanges {get; private set;}
        public RdSqlProjectVariablesChanges VariablesChanges {get; private set;}
        /// <summary>
        /// Every argument must be non-null, or ArgumentNullException is thrown naming that
        /// parameter before any property is set; empty lists are accepted.
        /// </summary>
        public RdSqlProjectChanges(RdSqlProjectFilesChanges filesChanges, List<RdSqlProjectProperty> propertiesChanges, RdSqlProjectVariablesChanges variablesChanges)
        {
            if (filesChanges == null) throw new global::System.ArgumentNullException("filesChanges");
            if (propertiesChanges == null) throw new global::System.ArgumentNullException("propertiesChanges");
            if (variablesChanges == null) throw new global::System.ArgumentNullException("variablesChanges");
            FilesChanges = filesChanges;
            PropertiesChanges = propertiesChanges;
            VariablesChanges = variablesChanges;
        }
        
        /// <summary>
        /// Lets callers write var (files, properties, variables) = changes; it hands out the same
        /// instances the properties hold.
        /// </summary>
        public void Deconstruct(out RdSqlProjectFilesChanges filesChanges, out List<RdSqlProjectProperty> propertiesChanges, out RdSqlProjectVariablesChanges variablesChanges)
        {
            filesChanges = FilesChanges;
            propertiesChanges = PropertiesChanges;
            variablesChanges = VariablesChanges;
        }
        
        
        #region Equals/GetHashCode
        /// <summary>
        /// Null gives false, the same reference gives true, and an object of any other runtime type
        /// gives false before the typed overload runs.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((RdSqlProjectChanges) obj);
        }
        
        public bool Equals(RdSqlProjectChanges other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            
            // SequenceEqual is order-sensitive, so two lists holding the same properties in a
            // different order are unequal; each pair of elements is compared with
            // RdSqlProjectProperty's own Equals.
            return FilesChanges.Equals(other.FilesChanges) && PropertiesChanges.SequenceEqual(other.PropertiesChanges) && VariablesChanges.Equals(other.VariablesChanges);
        }
        
        /// <summary>
        /// Combines the part hashes as ((0*31 + f)*31 + p)*31 + v; for f=1, p=2, v=3 the steps give
        /// 1, then 33, then 1026. The unchecked block lets large values wrap around instead of
        /// throwing OverflowException.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hash = 0;
                hash = hash * 31 + FilesChanges.GetHashCode();
                hash = hash * 31 + PropertiesChanges.ContentHashCode();
                hash = hash * 31 + VariablesChanges.GetHashCode();
                return hash;
            }
        }
        #endregion
        
        #region Serializer
        
        /// <summary>
        /// Reads the parts in the order Write emits them, then the constructor rejects any part
        /// that came back null.
        /// </summary>
        public static CtxReadDelegate<RdSqlProjectChanges> Read = (ctx, reader) =>
        {
            var filesChanges = RdSqlProjectFilesChanges.Read(ctx, reader);
            var propertiesChanges = ReadRdSqlProjectPropertyList(ctx, reader);
            var variablesChanges = RdSqlProjectVariablesChanges.Read(ctx, reader);
            return new RdSqlProjectChanges(filesChanges, propertiesChanges, variablesChanges);
        };
        
        /// <summary>
        /// Built when the type is initialized, from RdSqlProjectProperty.Read, so that delegate
        /// must already be set at that point; the Read lambda above looks this field up only when
        /// it runs.
        /// </summary>
        public static CtxReadDelegate<List<RdSqlProjectProperty>> ReadRdSqlProjectPropertyList = global::JetBrains.Rd.Impl.SerializersEx.List(global::JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectProperty.Read);
        
        
        /// <summary>
        /// value must be non-null; its parts go out files, properties, variables, matching Read.
        /// </summary>
        public static CtxWriteDelegate<RdSqlProjectChanges> Write = (ctx, writer, value) =>
        {
            RdSqlProjectFilesChanges.Write(ctx, writer, value.FilesChanges);
            WriteRdSqlProjectPropertyList(ctx, writer, value.PropertiesChanges);
            RdSqlProjectVariablesChanges.Write(ctx, writer, value.VariablesChanges);
        };
        
        public static CtxWriteDelegate<List<RdSqlProjectProperty>> WriteRdSqlProjectPropertyList = global::JetBrains.Rd.Impl.SerializersEx.List(global::JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectProperty.Write);
        
        #endregion
        
        
        #region Pretty printer
        
        /// <summary>
        /// Each part goes on its own indented line through PrintEx, which nests that part's own
        /// dump.
        /// </summary>
        public void Print(PrettyPrinter printer)
        {
            printer.Println("RdSqlProjectChanges (");
            using (printer.IndentCookie())
            {
                printer.Print("filesChanges = "); FilesChanges.PrintEx(printer); printer.Println();
                printer.Print("propertiesChanges = "); PropertiesChanges.PrintEx(printer); printer.Println();
                printer.Print("variablesChanges = "); VariablesChanges.PrintEx(printer); printer.Println();;
            }
            printer.Print(")");
        }
        
        
        
        /// <summary>
        /// Reuses Print with a single-line printer, so the text has the same content as Print in
        /// single-line form.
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
