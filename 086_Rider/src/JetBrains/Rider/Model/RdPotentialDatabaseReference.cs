/*
 * Immutable value pairing an integer id with a non-null display name, compared by both fields and
 * sent over the Rd protocol through the static Read and Write delegates. Write emits the id and
 * then the name, and Read consumes them in that same order. Read rebuilds the object through the
 * constructor, so the null check also applies to decoded values. ToString routes through Print
 * with a single-line printer, so both share one text layout.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Util;
using JetBrains.Serialization;

namespace JetBrains.Rider.Model {
    public sealed class RdPotentialDatabaseReference: IPrintable, IEquatable<RdPotentialDatabaseReference> {
        public int Id {get; private set;}
        [NotNull] public string PresentationName {get; private set;}

        public RdPotentialDatabaseReference(int id, [NotNull] string presentationName) {
            // Rejecting null here means GetHashCode and the name comparison in Equals never meet a
            // null name.
            if (presentationName == null) throw new ArgumentNullException("presentationName");
            Id = id;
            PresentationName = presentationName;
        }
        
        public void Deconstruct(out int id, [NotNull] out string presentationName) {
            id = Id;
            presentationName = PresentationName;
        }

        public override bool Equals(object obj) {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((RdPotentialDatabaseReference)obj);
        }
        
        public bool Equals(RdPotentialDatabaseReference other) {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            return Id == other.Id && PresentationName == other.PresentationName;
        }
        
        public override int GetHashCode() {
            unchecked {
                var hash = 0;
                // Example: Id 2 gives 0*31+2 = 2, and the name step then yields 2*31 plus the
                // name's hash, that is 62 plus that hash. Unchecked lets large sums wrap instead
                // of throwing.
                hash = hash * 31 + Id.GetHashCode();
                hash = hash * 31 + PresentationName.GetHashCode();
                return hash;
            }
        }
        
        public void Print(PrettyPrinter printer) {
            printer.Println("RdPotentialDatabaseReference (");
            using (printer.IndentCookie()) {
                printer.Print("id = "); Id.PrintEx(printer); printer.Println();
                printer.Print("presentationName = "); PresentationName.PrintEx(printer); printer.Println();
            }
            printer.Print(")");
        }
        
        public override string ToString() {
            var printer = new SingleLinePrettyPrinter();
            Print(printer);
            return printer.ToString();
        }
        
        public static CtxReadDelegate<RdPotentialDatabaseReference> Read = (ctx, reader) => {
            // Fields are read in the exact order Write emits them, so reordering either side
            // breaks decoding.
            var id = reader.ReadInt();
            var presentationName = reader.ReadString();
            return new RdPotentialDatabaseReference(id, presentationName);
        };
        
        public static CtxWriteDelegate<RdPotentialDatabaseReference> Write = (ctx, writer, value) => {
            writer.Write(value.Id);
            writer.Write(value.PresentationName);
        };
    }
}
