/*
 * Reference location whose only state is the inherited SuppressReferenceErrors flag. Two instances
 * are equal exactly when their flags match, and the hash follows that single value. The Rd Read
 * and Write delegates carry that one boolean, and Read builds a new instance from it. Print and
 * ToString render the same flag, either in a named, indented block or on one line.
 */
using JetBrains.Annotations;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Util;
using JetBrains.Serialization;

namespace JetBrains.Rider.Model {
    public sealed class RdSameDatabaseSameServerReferenceLocation : RdDatabaseReferenceLocation {
        public RdSameDatabaseSameServerReferenceLocation(bool suppressReferenceErrors) : base(suppressReferenceErrors) {
        }

        public override bool Equals(object obj) {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Any object of another runtime type compares unequal, even when it is passed in as
            // the base type.
            if (obj.GetType() != GetType()) return false;
            return Equals((RdSameDatabaseSameServerReferenceLocation)obj);
        }

        public bool Equals(RdSameDatabaseSameServerReferenceLocation other) {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            return SuppressReferenceErrors == other.SuppressReferenceErrors;
        }

        public override int GetHashCode() {
            unchecked {
                var hash = 0;
                // Because the starting value is 0*31, the hash reduces to the flag's own hash: 1
                // for true, 0 for false.
                hash = hash * 31 + SuppressReferenceErrors.GetHashCode();
                return hash;
            }
        }

        public void Print(PrettyPrinter printer) {
            printer.Println("RdSameDatabaseSameServerReferenceLocation (");
            using (printer.IndentCookie()) {
                printer.Print("suppressReferenceErrors = "); SuppressReferenceErrors.PrintEx(printer); printer.Println();
            }
            printer.Print(")");
        }

        public override string ToString() {
            var printer = new SingleLinePrettyPrinter();
            Print(printer);
            return printer.ToString();
        }

        public static CtxReadDelegate<RdSameDatabaseSameServerReferenceLocation> Read = (ctx, reader) => {
            // The wire form is a single boolean, so Write must emit exactly that one value and
            // nothing before it.
            var suppressReferenceErrors = reader.ReadBool();
            return new RdSameDatabaseSameServerReferenceLocation(suppressReferenceErrors);
        };

        public static CtxWriteDelegate<RdSameDatabaseSameServerReferenceLocation> Write = (ctx, writer, value) => {
            writer.Write(value.SuppressReferenceErrors);
        };
    }
}
