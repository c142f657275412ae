/*
 * Bindable connection descriptor combining a fixed integer port with a reactive
 * ConnectionEstablished flag. Port is a plain value set only at construction. The flag is an
 * RdProperty registered as a bindable child and exposed read-only through IViewableProperty. The
 * public constructor takes a port and creates a new boolean property, while Read passes a
 * deserialized property into the private constructor. Write emits the RdId, then the port, then
 * the property, and Read must consume them in that order.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Util;
using JetBrains.Serialization;

namespace JetBrains.Rider.Model {
    public sealed class RdSqlProjWorkerConnection : RdBindableBase {
        /// <summary>
        /// The port is not added to BindableChildren, so it travels only inside this object's own
        /// Read and Write, not as a separate child.
        /// </summary>
        public int Port { get; private set; }

        [NotNull] private readonly RdProperty<bool> _ConnectionEstablished;
        
        [NotNull]
        public IViewableProperty<bool> ConnectionEstablished => _ConnectionEstablished;

        private RdSqlProjWorkerConnection(
            int port, [NotNull] RdProperty<bool> connectionEstablished
        )
        {
            if (connectionEstablished == null) throw new ArgumentNullException("connectionEstablished");
            
            Port = port;
            _ConnectionEstablished = connectionEstablished;
            _ConnectionEstablished.OptimizeNested = true;
            
            BindableChildren.Add(new KeyValuePair<string, object>("connectionEstablished", _ConnectionEstablished));
        }

        public RdSqlProjWorkerConnection(int port) : this(
            port, new RdProperty<bool>(Serializers.ReadBool, Serializers.WriteBool)
        ) {}

        public override void Print(PrettyPrinter printer) {
            printer.Println("RdSqlProjWorkerConnection (");
            using (printer.IndentCookie()) {
                printer.Print("port = "); Port.PrintEx(printer); printer.Println();
                printer.Print("connectionEstablished = "); _ConnectionEstablished.PrintEx(printer); printer.Println();
            }
            printer.Print(")");
        }

        public override string ToString() {
            var printer = new SingleLinePrettyPrinter();
            Print(printer);
            return printer.ToString();
        }


        public static CtxReadDelegate<RdSqlProjWorkerConnection> Read = (ctx, reader) => {
            var id = RdId.Read(reader);
            var port = reader.ReadInt();
            var _connectionEstablished = RdProperty<bool>.Read(ctx, reader, Serializers.ReadBool, Serializers.WriteBool);
            // Example: an id, then port 5000, then the property state, read in that order, produce
            // an instance with Port 5000 that carries the read id through WithId.
            return new RdSqlProjWorkerConnection(port, _connectionEstablished).WithId(id);
        };
        
        public static CtxWriteDelegate<RdSqlProjWorkerConnection> Write = (ctx, writer, value) =>
        {
            value.RdId.Write(writer);
            writer.Write(value.Port);
            RdProperty<bool>.Write(ctx, writer, value._ConnectionEstablished);
        };
    }
}
