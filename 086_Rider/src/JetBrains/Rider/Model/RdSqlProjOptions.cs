/*
 * Bindable options object holding one reactive boolean, SyncWithDdlDataSource, exposed read-only
 * through IViewableProperty while the underlying RdProperty stays private. The public constructor
 * creates a fresh property with boolean serializers. The private one accepts a ready property so
 * that Read can rebuild an object from the wire. Each construction registers the property as a
 * bindable child. Write sends the object's RdId before the property, matching the order Read
 * expects.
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
    public sealed class RdSqlProjOptions : RdBindableBase {

        [NotNull] private readonly RdProperty<bool> _SyncWithDdlDataSource;
        
        [NotNull]
        public IViewableProperty<bool> SyncWithDdlDataSource => _SyncWithDdlDataSource;

        private RdSqlProjOptions(
            [NotNull] RdProperty<bool> syncWithDdlDataSource
        )
        {
            if (syncWithDdlDataSource == null) throw new ArgumentNullException("syncWithDdlDataSource");

            _SyncWithDdlDataSource = syncWithDdlDataSource;
            _SyncWithDdlDataSource.OptimizeNested = true;
            
            // Both constructors pass through here, so every instance has exactly this one child
            // entry, named by the key string.
            BindableChildren.Add(new KeyValuePair<string, object>("syncWithDdlDataSource", _SyncWithDdlDataSource));
        }

        public RdSqlProjOptions() : this(
            new RdProperty<bool>(Serializers.ReadBool, Serializers.WriteBool)
        ) {}

        public override void Print(PrettyPrinter printer) {
            printer.Println("RdSqlProjOptions (");
            using (printer.IndentCookie()) {
                printer.Print("syncWithDdlDataSource = "); _SyncWithDdlDataSource.PrintEx(printer); printer.Println();
            }
            printer.Print(")");
        }
        public override string ToString() {
            var printer = new SingleLinePrettyPrinter();
            Print(printer);
            return printer.ToString();
        }

        public static CtxReadDelegate<RdSqlProjOptions> Read = (ctx, reader) => {
            var id = RdId.Read(reader);
            var _syncWithDdlDataSource = RdProperty<bool>.Read(ctx, reader, Serializers.ReadBool, Serializers.WriteBool);
            // WithId applies the id that was read first, so the rebuilt object keeps the identity
            // that Write sent.
            return new RdSqlProjOptions(_syncWithDdlDataSource).WithId(id);
        };
        
        public static CtxWriteDelegate<RdSqlProjOptions> Write = (ctx, writer, value) =>
        {
            value.RdId.Write(writer);
            RdProperty<bool>.Write(ctx, writer, value._SyncWithDdlDataSource);
        };
    }
}
