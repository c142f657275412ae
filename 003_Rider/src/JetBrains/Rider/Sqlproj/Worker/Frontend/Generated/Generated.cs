/*
 * Defines three Rd protocol model types: an operation record, an immutable parsed
 * connection-string value, and a bindable pair of schema-compare participants with calls to set or
 * swap them. In the operation record, the status, start time, end time and output list are
 * reactive members. Each type pairs a static Read delegate with a Write delegate that handle
 * fields in the same order, so the two must change together or the receiving side decodes
 * misaligned data. The two bindable types read and write their RdId first and reattach it with
 * WithId, so a deserialized object keeps the identity the sender gave it. Print and ToString share
 * one formatting path, with ToString feeding Print into a SingleLinePrettyPrinter.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Util;
using JetBrains.Serialization;

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
    /// <summary>
    /// Operation subtype that adds no members of its own; every value is handed to the RdOperation
    /// base constructor, and this class supplies only its printed name and its wire layout.
    /// </summary>
    public sealed class RdOtherOperation : RdOperation
    {
        /// <summary>
        /// Creates fresh, unbound status, start-time and end-time properties and an empty output
        /// list, so a caller supplies only the identity, parent, name and environment. Status is
        /// serialized as an enum through the static delegates declared at the bottom of the class.
        /// </summary>
        public RdOtherOperation(Guid id, Guid? parentId, String name, RdOperationEnvironment environment) : this(id, parentId, name, environment, new RdProperty<RdOperationStatus>(ReadRdOperationStatus, WriteRdOperationStatus), new RdProperty<DateTime>(Serializers.ReadDateTime, Serializers.WriteDateTime), new RdProperty<DateTime>(Serializers.ReadDateTime, Serializers.WriteDateTime), new RdList<RdOperationOutput>(RdOperationOutput.Read, RdOperationOutput.Write, 1))
        {
        }
        
        /// <summary>
        /// Used by Read so that the property and list instances decoded from the wire are adopted
        /// as they are, rather than replaced with new ones that would lose their transmitted ids
        /// and values.
        /// </summary>
        private RdOtherOperation(Guid id, Guid? parentId, String name, RdOperationEnvironment environment, RdProperty<RdOperationStatus> status, RdProperty<DateTime> startTime, RdProperty<DateTime> endTime, RdList<RdOperationOutput> output) : base (id, parentId, name, environment, status, startTime, endTime, output)
        {
        }
        
        /// <summary>
        /// Prints every base field under its wire name, one per indented line, ending with a
        /// closing parenthesis; the reactive members are printed through their own PrintEx so their
        /// current contents appear.
        /// </summary>
        public override void Print(PrettyPrinter printer)
        {
            printer.Println("RdOtherOperation (");
            using (printer.IndentCookie())
            {
                printer.Print("id = "); Id.PrintEx(printer); printer.Println();
                printer.Print("parentId = "); ParentId.PrintEx(printer); printer.Println();
                printer.Print("name = "); Name.PrintEx(printer); printer.Println();
                printer.Print("environment = "); Environment.PrintEx(printer); printer.Println();
                printer.Print("status = "); _Status.PrintEx(printer); printer.Println();
                printer.Print("startTime = "); _StartTime.PrintEx(printer); printer.Println();
                printer.Print("endTime = "); _EndTime.PrintEx(printer); printer.Println();
                printer.Print("output = "); _Output.PrintEx(printer); printer.Println();
            }
            printer.Print(")");
        }
        
        /// <summary>
        /// Reuses Print with a single-line printer, so the text matches Print's content without the
        /// line breaks.
        /// </summary>
        public override string ToString()
        {
            SingleLinePrettyPrinter printer = new SingleLinePrettyPrinter();
            Print(printer);
            return printer.ToString();
        }
        
        /// <summary>
        /// Field order here is the contract with Write: rdid, id, parentId, name, environment,
        /// status, startTime, endTime, output. Inserting or moving a field in only one of them
        /// shifts every later value.
        /// </summary>
        public static CtxReadDelegate<RdOtherOperation> Read = (ctx, reader) =>
        {
            var rdid = RdId.Read(reader);
            Guid id = reader.ReadGuid();
            // A parent id may be absent; ReadGuidNullable wraps ReadGuid in a nullable-struct
            // reader so that case arrives as null rather than as a Guid value.
            Guid? parentId = (Guid? ) ReadGuidNullable.Invoke(ctx, reader);
            string name = reader.ReadString();
            RdOperationEnvironment environment = RdOperationEnvironment.Read(ctx, reader);
            RdProperty<RdOperationStatus> status = RdProperty<RdOperationStatus>.Read(ctx, reader, ReadRdOperationStatus, WriteRdOperationStatus);
            RdProperty<DateTime> startTime = RdProperty<DateTime>.Read(ctx, reader, Serializers.ReadDateTime, Serializers.WriteDateTime);
            RdProperty<DateTime> endTime = RdProperty<DateTime>.Read(ctx, reader, Serializers.ReadDateTime, Serializers.WriteDateTime);
            RdList<RdOperationOutput> output = RdList<RdOperationOutput>.Read(ctx, reader, RdOperationOutput.Read, RdOperationOutput.Write);
            // WithId reattaches the id read first, so the object is known by the same RdId on both
            // sides once bound.
            return new RdOtherOperation(id, parentId, name, environment, status, startTime, endTime, output).WithId(rdid);
        };
        
        
        /// <summary>
        /// Mirrors Read step by step; the RdId goes first so Read can take it before constructing
        /// the object.
        /// </summary>
        public static CtxWriteDelegate<RdOtherOperation> Write = (ctx, writer, value) =>
        {
            value.RdId.Write(writer);
            writer.Write(value.Id);
            WriteGuidNullable.Invoke(ctx, writer, value.ParentId);
            writer.Write(value.Name);
            RdOperationEnvironment.Write(ctx, writer, value.Environment);
            RdProperty<RdOperationStatus>.Write(ctx, writer, value._Status);
            RdProperty<DateTime>.Write(ctx, writer, value._StartTime);
            RdProperty<DateTime>.Write(ctx, writer, value._EndTime);
            RdList<RdOperationOutput>.Write(ctx, writer, value._Output);
        };
        
        /// <summary>
        /// Read and Write only dereference these delegates when invoked, so declaring them after
        /// the lambdas that use them is fine; static initializers have all run before any instance
        /// or call exists.
        /// </summary>
        public static CtxReadDelegate<Guid ? > ReadGuidNullable = SerializersEx.NullableStruct<Guid>(Serializers.ReadGuid);
        
        public static CtxWriteDelegate<Guid ? > WriteGuidNullable = SerializersEx.NullableStruct<Guid>(Serializers.WriteGuid);
        
        public static CtxReadDelegate<RdOperationStatus > ReadRdOperationStatus = Serializers.ReadEnum<RdOperationStatus>;
        
        public static CtxWriteDelegate<RdOperationStatus > WriteRdOperationStatus = Serializers.WriteEnum<RdOperationStatus>;
    }
}

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
    /// <summary>
    /// Immutable value type: setters are private, equality and hashing cover all four fields, and
    /// it carries no RdId, so it travels by value rather than being bound.
    /// </summary>
    public sealed class RdParsedConnectionString : IPrintable, IEquatable<RdParsedConnectionString>
    {
        public RdParsedConnectionString(string server, string database, string connectionString, RdAuthentication authentication)
        {
            // Database is the only member left unchecked, so it alone may be null; the nullable
            // string serializers below encode exactly that case.
            if (server == null) throw new ArgumentNullException("server");
            if (connectionString == null) throw new ArgumentNullException("connectionString");
            if (authentication == null) throw new ArgumentNullException("authentication");
            Server = server;
            Database = database;
            ConnectionString = connectionString;
            Authentication = authentication;
        }
        
        
        public String Server
        {
            get;
            private set;
        }
        
        public String Database
        {
            get;
            private set;
        }
        
        public String ConnectionString
        {
            get;
            private set;
        }
        
        public RdAuthentication Authentication
        {
            get;
            private set;
        }
        
        /// <summary>
        /// Lets callers unpack the four fields in one tuple-style assignment, in constructor order.
        /// </summary>
        public void Deconstruct(out String server, out String database, out String connectionString, out RdAuthentication authentication)
        {
            
            server = this.Server;
            database = this.Database;
            connectionString = this.ConnectionString;
            authentication = this.Authentication;
        }
        
        
        /// <summary>
        /// Requires the exact runtime type before delegating to the typed overload, so an object of
        /// any other type never compares equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((RdParsedConnectionString) obj);
        }
        public bool Equals(RdParsedConnectionString other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Server and ConnectionString are compared with string ==, a value comparison;
            // Database goes through static Equals so that two nulls match; Authentication uses its
            // own Equals.
            return Server == other.Server && Equals(Database, other.Database) && ConnectionString == other.ConnectionString && Equals(Authentication, other.Authentication);
        }
        
        
        /// <summary>
        /// Folds the four hashes with multiplier 31, treating null as 0; unchecked lets overflow
        /// wrap instead of throwing. For field hashes h1..h4 the result is
        /// ((h1*31+h2)*31+h3)*31+h4, so a null Database contributes 0 at its step, keeping this
        /// consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int __r = 0;
                __r = __r * 31 + (Server != null ? Server.GetHashCode() : 0);
                __r = __r * 31 + (Database != null ? Database.GetHashCode() : 0);
                __r = __r * 31 + (ConnectionString != null ? ConnectionString.GetHashCode() : 0);
                __r = __r * 31 + (Authentication != null ? Authentication.GetHashCode() : 0);
                return __r;
            }
        }
        
        /// <summary>
        /// Same layout as the other Print methods: wire names, indented, one field per line.
        /// </summary>
        public void Print(PrettyPrinter printer)
        {
            printer.Println("RdParsedConnectionString (");
            using (printer.IndentCookie())
            {
                printer.Print("server = "); Server.PrintEx(printer); printer.Println();
                printer.Print("database = "); Database.PrintEx(printer); printer.Println();
                printer.Print("connectionString = "); ConnectionString.PrintEx(printer); printer.Println();
                printer.Print("authentication = "); Authentication.PrintEx(printer); printer.Println();
            }
            printer.Print(")");
        }
        
        public override string ToString()
        {
            SingleLinePrettyPrinter printer = new SingleLinePrettyPrinter();
            Print((PrettyPrinter) printer);
            return printer.ToString();
        }
        
        /// <summary>
        /// Order must match Write: server, nullable database, connection string, authentication.
        /// Construction goes through the public constructor, so its null checks apply to decoded
        /// values too.
        /// </summary>
        public static CtxReadDelegate<RdParsedConnectionString> Read = (ctx, reader) =>
        {
            String server = reader.ReadString();
            String database = (String) ReadStringNullable.Invoke(ctx, reader);
            String connectionString = reader.ReadString();
            RdAuthentication authentication = RdAuthentication.Read(ctx, reader);
            return new RdParsedConnectionString(server, database, connectionString, authentication);
        };
        
        /// <summary>
        /// Wraps the plain string reader so a null Database survives the round trip.
        /// </summary>
        public static CtxReadDelegate<String> ReadStringNullable = SerializersEx.NullableClass<String>(Serializers.ReadString);
        
        /// <summary>
        /// Writes plain strings for the two required fields and the nullable writer only for
        /// Database, matching what Read expects at each position.
        /// </summary>
        public static CtxWriteDelegate<RdParsedConnectionString> Write = (ctx, writer, value) =>
        {
            writer.Write((value).Server);
            WriteStringNullable.Invoke(ctx, writer, (value).Database);
            writer.Write((value).ConnectionString);
            RdAuthentication.Write(ctx, writer, (value).Authentication);
        };
        
        public static CtxWriteDelegate<String> WriteStringNullable = SerializersEx.NullableClass<String>(Serializers.WriteString);
    }
}

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
    /// <summary>
    /// Holds the source and target participants of a schema comparison as observable properties,
    /// plus calls to set either one and a call with no payload named switch.
    /// </summary>
    public sealed class RdParticipants : RdBindableBase
    {
        private readonly RdProperty<RdSchemaCompareParticipant> _Source;
        private readonly RdProperty<RdSchemaCompareParticipant> _Target;
        private readonly RdCall<RdSetSchemaCompareParticipantRequest, Unit> _SetSource;
        private readonly RdCall<RdSetSchemaCompareParticipantRequest, Unit> _SetTarget;
        private readonly RdCall<Unit, Unit> _Switch;
        
        /// <summary>
        /// Builds both properties and both set calls with nullable serializers, so an unset
        /// participant or a null request can cross the wire; the switch call takes and returns Unit
        /// in both directions.
        /// </summary>
        public RdParticipants() : this(new RdProperty<RdSchemaCompareParticipant>(ReadRdSchemaCompareParticipantNullable, WriteRdSchemaCompareParticipantNullable), new RdProperty<RdSchemaCompareParticipant>(ReadRdSchemaCompareParticipantNullable, WriteRdSchemaCompareParticipantNullable), new RdCall<RdSetSchemaCompareParticipantRequest, Unit>(ReadRdSetSchemaCompareParticipantRequestNullable, WriteRdSetSchemaCompareParticipantRequestNullable, Serializers.ReadVoid, Serializers.WriteVoid), new RdCall<RdSetSchemaCompareParticipantRequest, Unit>(ReadRdSetSchemaCompareParticipantRequestNullable, WriteRdSetSchemaCompareParticipantRequestNullable, Serializers.ReadVoid, Serializers.WriteVoid), new RdCall<Unit, Unit>(Serializers.ReadVoid, Serializers.WriteVoid, Serializers.ReadVoid, Serializers.WriteVoid))
        {
        }
        
        /// <summary>
        /// The null checks guard the member objects themselves, not the values they hold, which may
        /// legitimately be null as configured below.
        /// </summary>
        private RdParticipants(RdProperty<RdSchemaCompareParticipant> source, RdProperty<RdSchemaCompareParticipant> target, RdCall<RdSetSchemaCompareParticipantRequest, Unit> setSource, RdCall<RdSetSchemaCompareParticipantRequest, Unit> setTarget, RdCall<Unit, Unit> @switch)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");
            if (setSource == null) throw new ArgumentNullException("setSource");
            if (setTarget == null) throw new ArgumentNullException("setTarget");
            if (@switch == null) throw new ArgumentNullException("switch");
            _Source = source;
            _Target = target;
            _SetSource = setSource;
            _SetTarget = setTarget;
            _Switch = @switch;
            
            _Source.OptimizeNested = true;
            _Target.OptimizeNested = true;
            
            // Lets the two properties hold null, which represents no participant chosen, and lets
            // the set calls carry a null request; this pairs with the nullable serializers passed
            // in at construction.
            _Source.ValueCanBeNull = true;
            _Target.ValueCanBeNull = true;
            _SetSource.ValueCanBeNull = true;
            _SetTarget.ValueCanBeNull = true;
            // Registering each member under its wire name makes binding this object reach all five
            // children; the keys are the same names Print uses.
            BindableChildren.Add(new KeyValuePair<string, object>("source", _Source));
            BindableChildren.Add(new KeyValuePair<string, object>("target", _Target));
            BindableChildren.Add(new KeyValuePair<string, object>("setSource", _SetSource));
            BindableChildren.Add(new KeyValuePair<string, object>("setTarget", _SetTarget));
            BindableChildren.Add(new KeyValuePair<string, object>("switch", _Switch));
        }
        
        
        
        /// <summary>
        /// Members are exposed through IViewableProperty and IRdEndpoint, narrower interfaces than
        /// the concrete RdProperty and RdCall fields.
        /// </summary>
        public IViewableProperty<RdSchemaCompareParticipant> Source {get {return _Source;}}
        public IViewableProperty<RdSchemaCompareParticipant> Target {get {return _Target;}}
        public IRdEndpoint<RdSetSchemaCompareParticipantRequest, Unit> SetSource {get {return _SetSource;}}
        public IRdEndpoint<RdSetSchemaCompareParticipantRequest, Unit> SetTarget {get {return _SetTarget;}}
        public IRdEndpoint<Unit, Unit> Switch {get {return _Switch;}}
        /// <summary>
        /// Casts each field back to its concrete type so the matching PrintEx is used; output lists
        /// all five members in registration order.
        /// </summary>
        public override void Print(PrettyPrinter printer)
        {
            printer.Println("RdParticipants (");
            using (printer.IndentCookie())
            {
                printer.Print("source = "); ((RdProperty<RdSchemaCompareParticipant>) _Source).PrintEx(printer); printer.Println();
                printer.Print("target = "); ((RdProperty<RdSchemaCompareParticipant>) _Target).PrintEx(printer); printer.Println();
                printer.Print("setSource = "); ((RdCall<RdSetSchemaCompareParticipantRequest, Unit>) _SetSource).PrintEx(printer); printer.Println();
                printer.Print("setTarget = "); ((RdCall<RdSetSchemaCompareParticipantRequest, Unit>) _SetTarget).PrintEx(printer); printer.Println();
                printer.Print("switch = "); ((RdCall<Unit, Unit>) _Switch).PrintEx(printer); printer.Println();
            }
            printer.Print(")");
        }
        
        public override string ToString()
        {
            SingleLinePrettyPrinter printer = new SingleLinePrettyPrinter();
            Print(printer);
            return printer.ToString();
        }
        
        /// <summary>
        /// Order is rdid, source, target, setSource, setTarget, switch, and must stay identical to
        /// Write; every member is rebuilt with the same serializers the public constructor uses.
        /// </summary>
        public static CtxReadDelegate<RdParticipants> Read = (ctx, reader) =>
        {
            var rdid = RdId.Read(reader);
            RdProperty<RdSchemaCompareParticipant> source = RdProperty<RdSchemaCompareParticipant>.Read(ctx, reader, ReadRdSchemaCompareParticipantNullable, WriteRdSchemaCompareParticipantNullable);
            RdProperty<RdSchemaCompareParticipant> target = RdProperty<RdSchemaCompareParticipant>.Read(ctx, reader, ReadRdSchemaCompareParticipantNullable, WriteRdSchemaCompareParticipantNullable);
            RdCall<RdSetSchemaCompareParticipantRequest, Unit> setSource = RdCall<RdSetSchemaCompareParticipantRequest, Unit>.Read(ctx, reader, ReadRdSetSchemaCompareParticipantRequestNullable, WriteRdSetSchemaCompareParticipantRequestNullable, Serializers.ReadVoid, Serializers.WriteVoid);
            RdCall<RdSetSchemaCompareParticipantRequest, Unit> setTarget = RdCall<RdSetSchemaCompareParticipantRequest, Unit>.Read(ctx, reader, ReadRdSetSchemaCompareParticipantRequestNullable, WriteRdSetSchemaCompareParticipantRequestNullable, Serializers.ReadVoid, Serializers.WriteVoid);
            RdCall<Unit, Unit> @switch = RdCall<Unit, Unit>.Read(ctx, reader, Serializers.ReadVoid, Serializers.WriteVoid, Serializers.ReadVoid, Serializers.WriteVoid);
            // The private constructor adopts the decoded members and reapplies the nullability
            // settings and child registration, and WithId restores the sender's id.
            return new RdParticipants(source, target, setSource, setTarget, @switch).WithId(rdid);
        };
        
        /// <summary>
        /// Nullable wrappers around the participant and request readers; without them a null value
        /// could not be decoded.
        /// </summary>
        public static CtxReadDelegate<RdSchemaCompareParticipant> ReadRdSchemaCompareParticipantNullable = SerializersEx.NullableClass<RdSchemaCompareParticipant>(RdSchemaCompareParticipant.Read);
        
        public static CtxReadDelegate<RdSetSchemaCompareParticipantRequest> ReadRdSetSchemaCompareParticipantRequestNullable = SerializersEx.NullableClass<RdSetSchemaCompareParticipantRequest>(RdSetSchemaCompareParticipantRequest.Read);
        
        /// <summary>
        /// Writes the id and then each member in the order Read consumes them.
        /// </summary>
        public static CtxWriteDelegate<RdParticipants> Write = (ctx, writer, value) =>
        {
            value.RdId.Write(writer);
            RdProperty<RdSchemaCompareParticipant>.Write(ctx, writer, value._Source);
            RdProperty<RdSchemaCompareParticipant>.Write(ctx, writer, value._Target);
            RdCall<RdSetSchemaCompareParticipantRequest, Unit>.Write(ctx, writer, value._SetSource);
            RdCall<RdSetSchemaCompareParticipantRequest, Unit>.Write(ctx, writer, value._SetTarget);
            RdCall<Unit, Unit>.Write(ctx, writer, value._Switch);
        };
        
        /// <summary>
        /// Writer counterparts of the nullable readers above, used by both properties and both set
        /// calls.
        /// </summary>
        public static CtxWriteDelegate<RdSchemaCompareParticipant> WriteRdSchemaCompareParticipantNullable = SerializersEx.NullableClass<RdSchemaCompareParticipant>(RdSchemaCompareParticipant.Write);
        
        public static CtxWriteDelegate<RdSetSchemaCompareParticipantRequest> WriteRdSetSchemaCompareParticipantRequestNullable = SerializersEx.NullableClass<RdSetSchemaCompareParticipantRequest>(RdSetSchemaCompareParticipantRequest.Write);
    }
}
