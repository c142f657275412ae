/*
 * Pairs one set of SQL project changes with a signal that reports the update's result, as a
 * bindable Rd model. The changes are plain data fixed at construction. The result signal is a
 * child that is bound along with the session. Read and Write carry the session's id, the changes
 * and the signal, in that order.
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
using System.Collections.Generic;

#pragma warning disable 1591

namespace JetBrains.Rider.Model.BackendToSqlProjWorkerModel
{
    /// <summary>
    /// <p>Represents an SQL Project update session.</p>
    /// </summary>
    public sealed class RdSqlProjectUpdateSession : RdBindableBase
    {
        [JetBrains.Annotations.NotNull]
        private readonly RdSignal<RdSqlProjectUpdateResult> _Result;
        
        [JetBrains.Annotations.NotNull]
        public RdSqlProjectChanges Changes { get; private set; }
        /// <summary>
        /// The backend fires the result of the update; the worker listens to it.
        /// </summary>
        public void Result(RdSqlProjectUpdateResult value) => _Result.Fire(value);
        
        /// <summary>
        /// Shared by the public constructor, which makes a new signal, and by Read, which passes in
        /// the signal it decoded.
        /// </summary>
        private RdSqlProjectUpdateSession([JetBrains.Annotations.NotNull] RdSqlProjectChanges changes, [JetBrains.Annotations.NotNull] RdSignal<RdSqlProjectUpdateResult> result)
        {
            if (changes == null) throw new System.ArgumentNullException("changes");
            if (result == null) throw new System.ArgumentNullException("result");
            Changes = changes;
            _Result = result;
            // Registering the signal as a bindable child under the key "result" makes binding the
            // session bind the signal too.
            BindableChildren.Add(new KeyValuePair<string, object>("result", _Result));
        }
        /// <summary>
        /// The new signal gets the polymorphic serializers of RdSqlProjectUpdateResult, so both
        /// success and unknown results can pass through it.
        /// </summary>
        public RdSqlProjectUpdateSession([JetBrains.Annotations.NotNull] RdSqlProjectChanges changes) : this(changes, new RdSignal<RdSqlProjectUpdateResult>(JetBrains.Rider.Model.BackendToSqlProjWorkerModel.RdSqlProjectUpdateResult.Read, JetBrains.Rider.Model.BackendToSqlProjWorkerModel.RdSqlProjectUpdateResult.Write))
        {
        }
        
        #region Serializer
        
        public static CtxReadDelegate<RdSqlProjectUpdateSession> Read = (ctx, reader) =>
        {
            // The id comes first and is put back with WithId, so the decoded session keeps the
            // sender's id; the order id, changes, signal must match Write.
            var rdid = RdId.Read(reader);
            var changes = RdSqlProjectChanges.Read(ctx, reader);
            
            var _result = RdSignal<RdSqlProjectUpdateResult>.Read(ctx, reader, JetBrains.Rider.Model.BackendToSqlProjWorkerModel.RdSqlProjectUpdateResult.Read, JetBrains.Rider.Model.BackendToSqlProjWorkerModel.RdSqlProjectUpdateResult.Write);
            return new RdSqlProjectUpdateSession(changes, _result).WithId<RdSqlProjectUpdateSession>(rdid);
        };
        
        public static CtxWriteDelegate<RdSqlProjectUpdateSession> Write = (ctx, writer, value) =>
        {
            value.RdId.Write(writer);
            RdSqlProjectChanges.Write(ctx, writer, value.Changes);
            
            RdSignal<RdSqlProjectUpdateResult>.Write(ctx, writer, value._Result);
        };
        
        #endregion
        #region Printable
        
        public override void Print(PrettyPrinter printer)
        {
            printer.Println("RdSqlProjectUpdateSession (");
            using (printer.IndentCookie()) 
            {
                printer.Print("changes = "); Changes.PrintEx(printer); printer.Println();
                printer.Print("result = "); _Result.PrintEx(printer); printer.Println();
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
    }
}
