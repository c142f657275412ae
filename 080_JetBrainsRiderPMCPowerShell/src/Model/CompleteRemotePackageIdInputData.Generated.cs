/*
 * Carries the input for completing remote package ids: a source, a prerelease flag and a prefix,
 * used as a kind of PowerShellInputData. Instances are immutable value objects, compared and
 * hashed over all three fields. Read and Write transfer the fields in a fixed order: source, flag,
 * prefix.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Util;
using JetBrains.Serialization;

namespace JetBrains.Rider.PMC.PowerShell.Model
{
    /// <summary>
    /// Derives from PowerShellInputData, so an instance can be the value of a session's InputData
    /// property.
    /// </summary>
    public class CompleteRemotePackageIdInputData : PowerShellInputData
    {
        //fields
        [NotNull] public string Source { get; private set; }
        public bool IncludePrerelease { get; private set; }
        [NotNull] public string Prefix { get; private set; }

        public CompleteRemotePackageIdInputData(
            [NotNull] string source,
            bool includePrerelease,
            [NotNull] string prefix
        )
        {
            // Source and Prefix must be non-null; Equals and GetHashCode call them without null
            // checks.
            if (source == null) throw new ArgumentNullException("source");
            if (prefix == null) throw new ArgumentNullException("prefix");

            Source = source;
            IncludePrerelease = includePrerelease;
            Prefix = prefix;
        }

        //equals trait
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact same runtime type, so an instance of a subclass never equals a
            // base instance even with identical fields.
            if (obj.GetType() != GetType()) return false;
            return Equals((CompleteRemotePackageIdInputData) obj);
        }

        public bool Equals(CompleteRemotePackageIdInputData other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // String == compares ordinally and case-sensitively, so prefixes differing only in
            // case are different values.
            return Source == other.Source && IncludePrerelease == other.IncludePrerelease && Prefix == other.Prefix;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines fields as hash*31+field; e.g. Source hash 5, IncludePrerelease true
                // (hash 1), Prefix hash 7 gives 5, then 5*31+1=156, then 156*31+7=4843. Overflow
                // wraps because of unchecked.
                var hash = 0;
                hash = hash * 31 + Source.GetHashCode();
                hash = hash * 31 + IncludePrerelease.GetHashCode();
                hash = hash * 31 + Prefix.GetHashCode();
                return hash;
            }
        }

        //pretty print
        public virtual void Print(PrettyPrinter printer)
        {
            // Prints the three fields on indented lines, with names matching the constructor
            // parameters.
            printer.Println("CompleteRemotePackageIdInputData (");
            using (printer.IndentCookie())
            {
                printer.Print("source = "); Source.PrintEx(printer); printer.Println();
                printer.Print("includePrerelease = "); IncludePrerelease.PrintEx(printer); printer.Println();
                printer.Print("prefix = "); Prefix.PrintEx(printer); printer.Println();
            }
            printer.Print(")");
        }

        public override string ToString()
        {
            var printer = new SingleLinePrettyPrinter();
            Print(printer);
            return printer.ToString();
        }

        /// <summary>
        /// Reads the fields in Write's order; the context argument is unused because every field is
        /// a plain value.
        /// </summary>
        public static CtxReadDelegate<CompleteRemotePackageIdInputData> Read = (ctx, reader) =>
        {
            var source = reader.ReadString();
            var includePrerelease = reader.ReadBool();
            var prefix = reader.ReadString();
            var _result = new CompleteRemotePackageIdInputData(source, includePrerelease, prefix);
            return _result;
        };

        /// <summary>
        /// The field order here defines the wire layout; reordering it without changing Read breaks
        /// deserialization.
        /// </summary>
        public static CtxWriteDelegate<CompleteRemotePackageIdInputData> Write = (ctx, writer, value) =>
        {
            writer.Write(value.Source);
            writer.Write(value.IncludePrerelease);
            writer.Write(value.Prefix);
        };
    }
}
