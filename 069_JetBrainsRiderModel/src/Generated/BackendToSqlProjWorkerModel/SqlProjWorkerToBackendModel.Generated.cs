/*
 * Declares the backend side of the protocol with the SQL project worker: a top-level extension
 * with a start-status signal, a readiness signal and a map of projects keyed by Guid, plus an
 * abstract project-reference type with a fallback subclass. The public constructor creates the
 * three children through the private parameterless constructor. It then assigns the model its
 * identity from the protocol and binds it at top level under its name.
 * RegisterDeclaredTypesSerializers registers reader and writer pairs for the polymorphic subtypes
 * so values declared by an abstract type can be written and read as their concrete types.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Util;
using JetBrains.Serialization;

namespace JetBrains.Rider.Model.BackendToSqlProjWorkerModel
{
    /// <summary>
    /// Protocol model between the worker and the backend, as the backend sees it: a start status signal, a readiness signal and
    /// the map of projects keyed by guid.
    /// </summary>
    public class SqlProjWorkerToBackendModel : RdExtBase
    {
        //fields
        [NotNull] private readonly RdSignal<RdSqlProjWorkerStartStatus> _StartStatus;
        /// <summary>
        /// The fields keep the full signal and map types; the public properties below expose them
        /// only through the narrower ISource and IViewableMap interfaces.
        /// </summary>
        [NotNull] private readonly RdSignal<bool> _Ready;
        [NotNull] private readonly RdMap<Guid, RdProject> _Projects;

        [NotNull]
        public ISource<RdSqlProjWorkerStartStatus> StartStatus => _StartStatus;

        [NotNull]
        public ISource<bool> Ready => _Ready;

        [NotNull]
        public IViewableMap<Guid, RdProject> Projects => _Projects;

        //primary constructor
        private SqlProjWorkerToBackendModel(
            [NotNull] RdSignal<RdSqlProjWorkerStartStatus> startStatus,
            [NotNull] RdSignal<bool> ready,
            [NotNull] RdMap<Guid, RdProject> projects
        )
        {
            // These checks only matter if another constructor is added, because the parameterless
            // constructor always passes new instances.
            if (startStatus == null) throw new ArgumentNullException(nameof(startStatus));
            if (ready == null) throw new ArgumentNullException(nameof(ready));
            if (projects == null) throw new ArgumentNullException(nameof(projects));

            _StartStatus = startStatus;
            _Ready = ready;
            _Projects = projects;
            // Each child goes into BindableChildren under its name so it is identified, bound and
            // printed along with the model; a child that is left out here stays unbound.
            BindableChildren.Add(new KeyValuePair<string, object>("startStatus", _StartStatus));
            BindableChildren.Add(new KeyValuePair<string, object>("ready", _Ready));
            BindableChildren.Add(new KeyValuePair<string, object>("projects", _Projects));
        }

        //secondary constructor
        private SqlProjWorkerToBackendModel() : this(
            new RdSignal<RdSqlProjWorkerStartStatus>(RdSqlProjWorkerStartStatus.Read, RdSqlProjWorkerStartStatus.Write),
            new RdSignal<bool>(Serializers.ReadBool, Serializers.WriteBool),
            new RdMap<Guid, RdProject>(Serializers.ReadGuid, Serializers.WriteGuid, RdProject.Read, RdProject.Write)
        )
        {
        }

        protected override long SerializationHash => -7040407445756774921L;

        /// <summary>
        /// Hands the static registration method to the base class, which calls it with its
        /// serializers.
        /// </summary>
        protected override Action<ISerializers> Register => RegisterDeclaredTypesSerializers;

        public static void RegisterDeclaredTypesSerializers(ISerializers serializers)
        {
            // Each concrete subtype is registered with its own reader and writer, and the _Unknown
            // types are registered as well.
            serializers.Register(RdSqlProject.Read, RdSqlProject.Write);
            serializers.Register(RdNonSqlProject.Read, RdNonSqlProject.Write);
            serializers.Register(RdSqlProjNonDocumentProblem.Read, RdSqlProjNonDocumentProblem.Write);
            serializers.Register(RdSqlProjDocumentProblem.Read, RdSqlProjDocumentProblem.Write);
            serializers.Register(RdDatabaseProjectToDatabaseProjectReference.Read, RdDatabaseProjectToDatabaseProjectReference.Write);
            serializers.Register(RdDatabaseProjectToArtifactReference.Read, RdDatabaseProjectToArtifactReference.Write);
            serializers.Register(RdDatabaseProjectToOtherProjectReference.Read, RdDatabaseProjectToOtherProjectReference.Write);
            serializers.Register(RdDatabaseProjectToAssemblyReference.Read, RdDatabaseProjectToAssemblyReference.Write);
            serializers.Register(RdSqlProjectUpdateSuccess.Read, RdSqlProjectUpdateSuccess.Write);
            serializers.Register(RdSqlProjectUpdateFailure.Read, RdSqlProjectUpdateFailure.Write);
            serializers.Register(RdSqlProjWorkerStartStatusSuccess.Read, RdSqlProjWorkerStartStatusSuccess.Write);
            serializers.Register(RdSqlProjWorkerStartStatusFailure.Read, RdSqlProjWorkerStartStatusFailure.Write);
            serializers.Register(RdProject_Unknown.Read, RdProject_Unknown.Write);
            serializers.Register(RdSqlProjProblem_Unknown.Read, RdSqlProjProblem_Unknown.Write);
            serializers.Register(RdDatabaseProjectReference_Unknown.Read, RdDatabaseProjectReference_Unknown.Write);
            serializers.Register(RdSqlProjectUpdateResult_Unknown.Read, RdSqlProjectUpdateResult_Unknown.Write);
            serializers.Register(RdSqlProjWorkerStartStatus_Unknown.Read, RdSqlProjWorkerStartStatus_Unknown.Write);

            // Registers this same method once more, keyed by the model's type.
            serializers.RegisterToplevelOnce(typeof(SqlProjWorkerToBackendModel), RegisterDeclaredTypesSerializers);
        }

        public SqlProjWorkerToBackendModel(Lifetime lifetime, IProtocol protocol) : this()
        {
            // Identify derives ids from the root id mixed with the model name for the model and
            // its children. It runs before BindTopLevel, which binds them for the given lifetime
            // and protocol.
            Identify(protocol.Identities, RdId.Root.Mix("SqlProjWorkerToBackendModel"));
            this.BindTopLevel(lifetime, protocol, "SqlProjWorkerToBackendModel");
        }

        //pretty print
        public override void Print(PrettyPrinter printer)
        {
            printer.Println("SqlProjWorkerToBackendModel (");
            using (printer.IndentCookie())
            {
                printer.Print("startStatus = "); _StartStatus.PrintEx(printer); printer.Println();
                printer.Print("ready = "); _Ready.PrintEx(printer); printer.Println();
                printer.Print("projects = "); _Projects.PrintEx(printer); printer.Println();
            }
            printer.Print(")");
        }

        //toString
        public override string ToString()
        {
            var printer = new SingleLinePrettyPrinter();
            Print(printer);
            return printer.ToString();
        }
    }


    /// <summary>
    /// A reference from a database project: a fixed Path, plus a property holding the file tracker
    /// session, which may be empty.
    /// </summary>
    public abstract class RdDatabaseProjectReference : RdBindableBase
    {
        //fields
        [NotNull] public string Path { get; private set; }
        [NotNull] protected readonly RdProperty<RdFileTrackerSession> _FileTrackerSession;

        [NotNull]
        public IViewableProperty<RdFileTrackerSession> FileTrackerSession => _FileTrackerSession;

        //primary constructor
        protected RdDatabaseProjectReference(
            [NotNull] string path,
            [NotNull] RdProperty<RdFileTrackerSession> fileTrackerSession
        )
        {
            if (path == null) throw new ArgumentNullException(nameof(path));
            if (fileTrackerSession == null) throw new ArgumentNullException(nameof(fileTrackerSession));

            Path = path;
            _FileTrackerSession = fileTrackerSession;
            // Lets the property hold null, which matches the nullable read and write delegates the
            // subclass passes to it.
            _FileTrackerSession.ValueCanBeNull = true;
            BindableChildren.Add(new KeyValuePair<string, object>("fileTrackerSession", _FileTrackerSession));
        }

        //statics
        public static CtxReadDelegate<RdDatabaseProjectReference> Read = Polymorphic<RdDatabaseProjectReference>.ReadAbstract(RdDatabaseProjectReference_Unknown.Read);

        /// <summary>
        /// Both this Write and the Read above dispatch through Polymorphic on the registered
        /// serializers; the Read passes RdDatabaseProjectReference_Unknown.Read as its fallback.
        /// </summary>
        public static CtxWriteDelegate<RdDatabaseProjectReference> Write = Polymorphic<RdDatabaseProjectReference>.Write;
    }


    /// <summary>
    /// Concrete subclass with only the base data, Path and the session property; the Read fallback
    /// of the base type constructs it.
    /// </summary>
    public sealed class RdDatabaseProjectReference_Unknown : RdDatabaseProjectReference
    {
        //primary constructor
        private RdDatabaseProjectReference_Unknown(
            [NotNull] string path,
            [NotNull] RdProperty<RdFileTrackerSession> fileTrackerSession
        ) : base(path, fileTrackerSession)
        {
        }

        //secondary constructor
        public RdDatabaseProjectReference_Unknown(
            [NotNull] string path
        ) : this(
            path,
            new RdProperty<RdFileTrackerSession>(ReadRdFileTrackerSessionNullable, WriteRdFileTrackerSessionNullable)
        )
        {
        }

        //statics
        public static new CtxReadDelegate<RdDatabaseProjectReference_Unknown> Read = (ctx, reader) =>
        {
            // Reads the id first, then the path, then the property, the same order in which Write
            // emits them. WithId attaches the id to the rebuilt object.
            var id = RdId.Read(reader);
            var path = reader.ReadString();
            var fileTrackerSession = RdProperty<RdFileTrackerSession>.Read(ctx, reader, ReadRdFileTrackerSessionNullable, WriteRdFileTrackerSessionNullable);
            return new RdDatabaseProjectReference_Unknown(path, fileTrackerSession).WithId(id);
        };

        /// <summary>
        /// NullableClass wraps the session reader so it can also return a null session. Read uses
        /// this field only when it runs, after static initialization has finished.
        /// </summary>
        public static CtxReadDelegate<RdFileTrackerSession> ReadRdFileTrackerSessionNullable = RdFileTrackerSession.Read.NullableClass();

        public static new CtxWriteDelegate<RdDatabaseProjectReference_Unknown> Write = (ctx, writer, value) =>
        {
            // The id, the path and the property are written in the order Read expects them.
            value.RdId.Write(writer);
            writer.Write(value.Path);
            RdProperty<RdFileTrackerSession>.Write(ctx, writer, value._FileTrackerSession);
        };

        public static CtxWriteDelegate<RdFileTrackerSession> WriteRdFileTrackerSessionNullable = RdFileTrackerSession.Write.NullableClass();

        //pretty print
        public override void Print(PrettyPrinter printer)
        {
            // Prints the path and the current state of the session property, each on its own line.
            printer.Println("RdDatabaseProjectReference_Unknown (");
            using (printer.IndentCookie())
            {
                printer.Print("path = "); Path.PrintEx(printer); printer.Println();
                printer.Print("fileTrackerSession = "); _FileTrackerSession.PrintEx(printer); printer.Println();
            }
            printer.Print(")");
        }

        //toString
        public override string ToString()
        {
            // Builds the text with a single-line printer through Print, so ToString lists the same
            // fields that Print shows.
            var printer = new SingleLinePrettyPrinter();
            Print(printer);
            return printer.ToString();
        }
    }
}
