/*
 * Models the outcome of a SQL project update as an open family of results that travel over the Rd
 * protocol. The abstract base owns the polymorphic Read and Write, which dispatch on the concrete
 * subtype. RdSqlProjectUpdateSuccess is the one known outcome, and
 * RdSqlProjectUpdateResult_Unknown stands for a subtype the reader does not know. Neither subtype
 * has fields, so its type alone carries the meaning.
 */
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Serialization;
using JetBrains.Rd.Util;

#pragma warning disable 1591

namespace JetBrains.Rider.Model.BackendToSqlProjWorkerModel
{
    /// <summary>
    /// <p>An update of SQL project result.</p>
    /// </summary>
    public abstract class RdSqlProjectUpdateResult
    {
        
        /// <summary>
        /// Reading dispatches on the subtype named in the stream; when that subtype is not
        /// registered, RdSqlProjectUpdateResult_Unknown.Read builds the result instead.
        /// </summary>
        public static CtxReadDelegate<RdSqlProjectUpdateResult> Read = Polymorphic<RdSqlProjectUpdateResult>.ReadAbstract(RdSqlProjectUpdateResult_Unknown.Read);
        public static CtxWriteDelegate<RdSqlProjectUpdateResult> Write = Polymorphic<RdSqlProjectUpdateResult>.Write;
    }
    
    /// <summary>
    /// <p>Successful update of a SQL Project.</p>
    /// </summary>
    public sealed class RdSqlProjectUpdateSuccess : RdSqlProjectUpdateResult
    {
        #region Equals
        
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((RdSqlProjectUpdateSuccess) obj);
        }
        public bool Equals(RdSqlProjectUpdateSuccess other)
        {
            // With no fields to compare, any two non-null successes are equal, which agrees with
            // the constant hash of 0 below.
            if (other == null) return false;
            return true;
        }
        public override int GetHashCode()
        {
            unchecked
            {
                var hash = 0;
                return hash;
            }
        }
        #endregion
        #region Printable
        public void Print(PrettyPrinter printer)
        {
            // Prints the name and then the closing parenthesis on the next line, with nothing
            // between, since there are no fields.
            printer.Println("RdSqlProjectUpdateSuccess (");
            printer.Print(")");
        }
        
        public override string ToString()
        {
            var printer = new SingleLinePrettyPrinter();
            Print(printer);
            return printer.ToString();
        }
        
        #endregion
        
        public static CtxReadDelegate<RdSqlProjectUpdateSuccess> Read = (ctx, reader) =>
        {
            // No data follows in the stream, so each read returns a fresh instance that still
            // equals every other success.
            return new RdSqlProjectUpdateSuccess();
        };
        
        /// <summary>
        /// Writes nothing, because the subtype alone is the whole message.
        /// </summary>
        public static CtxWriteDelegate<RdSqlProjectUpdateSuccess> Write = (ctx, writer, value) =>
        {
        };
    }
    
    /// <summary>
    /// <p>Unknown (or unsupported if the backend is not aware of the type) update of a SQL Project.</p>
    /// </summary>
    public sealed class RdSqlProjectUpdateResult_Unknown : RdSqlProjectUpdateResult
    {
        #region Equals
        
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((RdSqlProjectUpdateResult_Unknown) obj);
        }
        public bool Equals(RdSqlProjectUpdateResult_Unknown other)
        {
            // Like success, any two unknown results are equal; nothing about the subtype the
            // sender used is kept.
            if (other == null) return false;
            return true;
        }
        public override int GetHashCode()
        {
            unchecked
            {
                var hash = 0;
                return hash;
            }
        }
        #endregion
        #region Printable
        public void Print(PrettyPrinter printer)
        {
            printer.Println("RdSqlProjectUpdateResult_Unknown (");
            printer.Print(")");
        }
        
        public override string ToString()
        {
            var printer = new SingleLinePrettyPrinter();
            Print(printer);
            return printer.ToString();
        }
        
        #endregion
        
        public static CtxReadDelegate<RdSqlProjectUpdateResult_Unknown> Read = (ctx, reader) =>
        {
            // Returns an empty instance, so a receiver can only tell that the outcome was not a
            // subtype it knows.
            return new RdSqlProjectUpdateResult_Unknown();
        };
        
        public static CtxWriteDelegate<RdSqlProjectUpdateResult_Unknown> Write = (ctx, writer, value) =>
        {
        };
    }
}
