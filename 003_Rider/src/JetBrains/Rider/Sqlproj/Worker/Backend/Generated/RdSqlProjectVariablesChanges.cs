/*
 * Groups the SQLCMD variable edits of a .sqlproj into two lists: variables to add, each an
 * RdSqlCmdVariable, and variables to remove, given as strings. Read and Write handle the add list
 * before the remove list, each through a list delegate built from the element's reader or writer.
 * Equality compares both lists in order using each element's own Equals, and the hash combines the
 * two lists' content hashes.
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
    /// <summary>Describes changes in SQLCMD variables in .sqlproj file</summary>
    /// </summary>
    public sealed class RdSqlProjectVariablesChanges : IPrintable, IEquatable<RdSqlProjectVariablesChanges>
    {
        /// <summary>
        /// Stored by reference, so later edits to this list change this object's equality and hash.
        /// </summary>
        public List<RdSqlCmdVariable> VariablesToCreate {get; private set;}
        public List<string> VariablesToDelete {get; private set;}
        /// <summary>
        /// Both lists must be non-null (ArgumentNullException otherwise); empty lists mean no
        /// variables to add or remove.
        /// </summary>
        public RdSqlProjectVariablesChanges(List<RdSqlCmdVariable> variablesToCreate, List<string> variablesToDelete)
        {
            if (variablesToCreate == null) throw new global::System.ArgumentNullException("variablesToCreate");
            if (variablesToDelete == null) throw new global::System.ArgumentNullException("variablesToDelete");
            VariablesToCreate = variablesToCreate;
            VariablesToDelete = variablesToDelete;
        }
        
        public void Deconstruct(out List<RdSqlCmdVariable> variablesToCreate, out List<string> variablesToDelete)
        {
            variablesToCreate = VariablesToCreate;
            variablesToDelete = VariablesToDelete;
        }
        
        
        #region Equals/GetHashCode
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((RdSqlProjectVariablesChanges) obj);
        }
        
        public bool Equals(RdSqlProjectVariablesChanges other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            
            // Order-sensitive and short-circuiting: the remove lists are compared only when the
            // add lists match, and each RdSqlCmdVariable pair is compared with that type's Equals.
            return VariablesToCreate.SequenceEqual(other.VariablesToCreate) && VariablesToDelete.SequenceEqual(other.VariablesToDelete);
        }
        
        /// <summary>
        /// With add hash a and remove hash r the result is a*31 + r; for a=2, r=5 that gives 67,
        /// and large values wrap inside unchecked.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hash = 0;
                hash = hash * 31 + VariablesToCreate.ContentHashCode();
                hash = hash * 31 + VariablesToDelete.ContentHashCode();
                return hash;
            }
        }
        #endregion
        
        #region Serializer
        
        /// <summary>
        /// Reads the add list, then the remove list, in the order Write emits them.
        /// </summary>
        public static CtxReadDelegate<RdSqlProjectVariablesChanges> Read = (ctx, reader) =>
        {
            var variablesToCreate = ReadRdSqlCmdVariableList(ctx, reader);
            var variablesToDelete = ReadStringList(ctx, reader);
            return new RdSqlProjectVariablesChanges(variablesToCreate, variablesToDelete);
        };
        
        /// <summary>
        /// Built at type initialization from RdSqlCmdVariable.Read, so that delegate must already
        /// be set then.
        /// </summary>
        public static CtxReadDelegate<List<RdSqlCmdVariable>> ReadRdSqlCmdVariableList = global::JetBrains.Rd.Impl.SerializersEx.List(global::JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlCmdVariable.Read);
        
        /// <summary>
        /// Separate from the same-named field in RdSqlProjectFilesChanges, though built the same
        /// way from ReadString.
        /// </summary>
        public static CtxReadDelegate<List<string>> ReadStringList = global::JetBrains.Rd.Impl.SerializersEx.List(global::JetBrains.Rd.Impl.Serializers.ReadString);
        
        
        /// <summary>
        /// Mirrors Read: add list first, then remove list; value must be non-null.
        /// </summary>
        public static CtxWriteDelegate<RdSqlProjectVariablesChanges> Write = (ctx, writer, value) =>
        {
            WriteRdSqlCmdVariableList(ctx, writer, value.VariablesToCreate);
            WriteStringList(ctx, writer, value.VariablesToDelete);
        };
        
        public static CtxWriteDelegate<List<RdSqlCmdVariable>> WriteRdSqlCmdVariableList = global::JetBrains.Rd.Impl.SerializersEx.List(global::JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlCmdVariable.Write);
        
        public static CtxWriteDelegate<List<string>> WriteStringList = global::JetBrains.Rd.Impl.SerializersEx.List(global::JetBrains.Rd.Impl.Serializers.WriteString);
        
        #endregion
        
        
        #region Pretty printer
        
        /// <summary>
        /// Each list is printed through PrintEx on its own indented line.
        /// </summary>
        public void Print(PrettyPrinter printer)
        {
            printer.Println("RdSqlProjectVariablesChanges (");
            using (printer.IndentCookie())
            {
                printer.Print("variablesToCreate = "); VariablesToCreate.PrintEx(printer); printer.Println();
                printer.Print("variablesToDelete = "); VariablesToDelete.PrintEx(printer); printer.Println();;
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
