/*
 * Holds a tools version string and the list of versions it supports, compares and hashes them by
 * content, prints them, and carries them over the protocol through the static Read and Write
 * delegates. Write emits the version string and then the list through WriteStringList; Read takes
 * them back in that order and rebuilds the object through the constructor, so the two delegates
 * must keep the same field order.
 */
using JetBrains.Collections;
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
using System.Linq;

#pragma warning disable 1591

namespace JetBrains.Rider.Model.BackendToSqlProjWorkerModel
{
    public sealed class RdSsdtToolsInfo : IPrintable, IEquatable<RdSsdtToolsInfo>
    {
        [JetBrains.Annotations.NotNull]
        public string ToolsVersion { get; private set; }
        [JetBrains.Annotations.NotNull]
        public List<string> SupportedVersions { get; private set; }
        
        public RdSsdtToolsInfo([JetBrains.Annotations.NotNull] string toolsVersion, [JetBrains.Annotations.NotNull] List<string> supportedVersions)
        {
            // Equals and GetHashCode use both properties without null checks, so rejecting null
            // here keeps those calls from throwing.
            if (toolsVersion == null) throw new System.ArgumentNullException("toolsVersion");
            if (supportedVersions == null) throw new System.ArgumentNullException("supportedVersions");
            ToolsVersion = toolsVersion;
            // The list is stored as given, not copied, so later changes to the caller's list show
            // through SupportedVersions and change equality and the hash.
            SupportedVersions = supportedVersions;
        }
        public void Deconstruct([JetBrains.Annotations.NotNull] out string toolsVersion, [JetBrains.Annotations.NotNull] out List<string> supportedVersions)
        {
            toolsVersion = ToolsVersion;
            supportedVersions = SupportedVersions;
        }
        
        #region Equals
        
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Comparing exact runtime types means an object of another type is unequal even when
            // it holds the same values.
            if (obj.GetType() != GetType()) return false;
            return Equals((RdSsdtToolsInfo) obj);
        }
        public bool Equals(RdSsdtToolsInfo other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // The string comparison is ordinal, and SequenceEqual is order-sensitive: ["a","b"]
            // and ["b","a"] are unequal.
            return ToolsVersion == other.ToolsVersion && SupportedVersions.SequenceEqual(other.SupportedVersions);
        }
        public override int GetHashCode()
        {
            unchecked
            {
                var hash = 0;
                // With hash starting at 0, this step leaves h(ToolsVersion), and the next gives
                // h(ToolsVersion)*31 + ContentHashCode(list); unchecked lets the multiplication
                // wrap instead of throwing.
                hash = hash * 31 + (ToolsVersion.GetHashCode());
                hash = hash * 31 + (SupportedVersions.ContentHashCode());
                return hash;
            }
        }
        #endregion
        #region Printable
        public void Print(PrettyPrinter printer)
        {
            printer.Println("RdSsdtToolsInfo (");
            using (printer.IndentCookie()) 
            {
                printer.Print("toolsVersion = "); ToolsVersion.PrintEx(printer); printer.Println();
                printer.Print("supportedVersions = "); SupportedVersions.PrintEx(printer); printer.Println();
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
        
        public static CtxReadDelegate<RdSsdtToolsInfo> Read = (ctx, reader) =>
        {
            var toolsVersion = reader.ReadString();
            // Reads the list after the string, matching the order Write uses.
            var supportedVersions = JetBrains.Rider.Model.BackendToSqlProjWorkerModel.RdSsdtToolsInfo.ReadStringList(ctx, reader);
            return new RdSsdtToolsInfo(toolsVersion, supportedVersions);
        };
        
        /// <summary>
        /// This field is declared after Read, but Read only uses it when the lambda runs, after all
        /// static fields are initialized; the same holds for Write and WriteStringList.
        /// </summary>
        public static CtxReadDelegate<List<string>> ReadStringList = JetBrains.Rd.Impl.Serializers.ReadString.List();
        
        public static CtxWriteDelegate<RdSsdtToolsInfo> Write = (ctx, writer, value) =>
        {
            writer.Write(value.ToolsVersion);
            JetBrains.Rider.Model.BackendToSqlProjWorkerModel.RdSsdtToolsInfo.WriteStringList(ctx, writer, value.SupportedVersions);
        };
        
        public static CtxWriteDelegate<List<string>> WriteStringList = JetBrains.Rd.Impl.Serializers.WriteString.List();
    }
}
