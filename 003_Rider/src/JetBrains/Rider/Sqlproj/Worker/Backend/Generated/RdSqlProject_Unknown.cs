/*
 * Represents an SQL project whose kind is not recognised, carrying only the project file path held
 * by RdSqlProject. Read and Write put the protocol id on the wire before the path, and Read
 * reattaches that id to the new instance with WithId. Print lists only the path.
 */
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
    /// <summary>Fallback for unknown .sqlproj project kinds</summary>
    /// </summary>
    public sealed class RdSqlProject_Unknown : RdSqlProject
    {
        
        /// <summary>
        /// Adds no state of its own; the path is passed straight to the base constructor.
        /// </summary>
        public RdSqlProject_Unknown(string projectFilePath) : base(projectFilePath)
        {
        }
        
        #region Serializer
        
        /// <summary>
        /// new hides the inherited static Read, so this reader is used only when named through this
        /// type; the id is read first because Write emits it first.
        /// </summary>
        public new static CtxReadDelegate<RdSqlProject_Unknown> Read = (ctx, reader) =>
        {
            var rdid = global::JetBrains.Rd.RdId.Read(reader);
            var projectFilePath = reader.ReadString();
            // WithId gives the new instance the id read from the wire instead of leaving it
            // without one.
            return new RdSqlProject_Unknown(projectFilePath).WithId(rdid);
        };
        
        
        
        /// <summary>
        /// Writes the instance's RdId, then its path, mirroring Read.
        /// </summary>
        public new static CtxWriteDelegate<RdSqlProject_Unknown> Write = (ctx, writer, value) =>
        {
            value.RdId.Write(writer);
            writer.Write(value.ProjectFilePath);
        };
        
        #endregion
        
        
        #region Pretty printer
        
        /// <summary>
        /// Only the inherited path is printed, since this type adds no fields.
        /// </summary>
        public override void Print(PrettyPrinter printer)
        {
            printer.Println("RdSqlProject_Unknown (");
            using (printer.IndentCookie())
            {
                printer.Print("projectFilePath = "); ProjectFilePath.PrintEx(printer); printer.Println();;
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
