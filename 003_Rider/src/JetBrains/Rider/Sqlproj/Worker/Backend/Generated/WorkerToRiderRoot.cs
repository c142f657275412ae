/*
 * Acts as a top-level protocol extension: constructing it with a lifetime and a protocol assigns
 * its ids and binds it at the top level, both under the name WorkerToRiderRoot. The private
 * constructor is reached only through that public one. Serializer registration goes through
 * RegisterDeclaredTypesSerializers, which the base class reaches via the Register property. That
 * method enrolls both this type and SqlProjWorkerToBackendModel.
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
    /// </summary>
    public class WorkerToRiderRoot : RdExtBase
    {
        //constants
        protected override long SerializationHash => 4075956200608580385L;
        //initializer
        private WorkerToRiderRoot() : base()
        {
        }
        
        //secondary constructor
        public WorkerToRiderRoot (Lifetime lifetime, global::JetBrains.Rd.IProtocol protocol) : this()
        {
            // Identity comes from the root id mixed with the class name and is assigned before the
            // binding below.
            Identify(protocol.Identities, RdId.Root.Mix("WorkerToRiderRoot"));
            // Binds under the same name used for the id, scoped to the given lifetime.
            BindTopLevel(lifetime, protocol, "WorkerToRiderRoot");
        }
        
        //serializer.registration
        protected override Action<ISerializers> Register => RegisterDeclaredTypesSerializers;
        
        /// <summary>
        /// Passed to RegisterToplevelOnce, so each type is registered together with its own
        /// registration method.
        /// </summary>
        public static void RegisterDeclaredTypesSerializers(ISerializers serializers)
        {
            serializers.RegisterToplevelOnce(typeof(WorkerToRiderRoot), RegisterDeclaredTypesSerializers);
            // SqlProjWorkerToBackendModel's declared types are enrolled through that type's own
            // registration method.
            serializers.RegisterToplevelOnce(typeof(SqlProjWorkerToBackendModel), SqlProjWorkerToBackendModel.RegisterDeclaredTypesSerializers);
        }
        
        
        //pretty print
        public override void Print(PrettyPrinter printer)
        {
            // With no fields, the dump is just the header line and the closing parenthesis.
            printer.Println("WorkerToRiderRoot (");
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
    }
}
