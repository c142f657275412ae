/*
 * Holds an optional source object name and an optional target object name, either of which may be
 * null. The constructor checks neither name. Equals, GetHashCode and the serializers each allow
 * for null: Read and Write carry each name through nullable string serializers, source first and
 * target second.
 */
using System;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Util;

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
    public sealed class RdSchemaCompareNodeNames : IPrintable, IEquatable<RdSchemaCompareNodeNames>
    {
        public string SourceObjectName { get; private set;}
        public string TargetObjectName { get; private set;}
        
        public RdSchemaCompareNodeNames( //constructor
            System.String sourceObjectName,System.String targetObjectName) //params
        { //ctor body
            
            // Null is accepted for either name and stored as it is.
            SourceObjectName = sourceObjectName;
            TargetObjectName = targetObjectName;
        }
        public void Deconstruct(out string sourceObjectName, out string targetObjectName)
        {
        	sourceObjectName = SourceObjectName; //output param
        	targetObjectName = TargetObjectName; //output param
        }
        
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((RdSchemaCompareNodeNames)obj);
        }
        
        public bool Equals(RdSchemaCompareNodeNames other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            
            // String == is null-aware: two null names are equal, and null never equals a non-null
            // name, so (null, "x") equals only another (null, "x").
            return 
                SourceObjectName == other.SourceObjectName &&
                TargetObjectName == other.TargetObjectName;
        }
        public override int GetHashCode()
        {
            unchecked
            {
                var __r = 0;
                // Each null name folds in as 0. For example, names (null, null) give (0*31 + 0)*31
                // + 0 = 0, and with only a target name of hash T the result is T.
                __r = __r * 31 + (SourceObjectName != null ? SourceObjectName.GetHashCode() : 0);
                __r = __r * 31 + (TargetObjectName != null ? TargetObjectName.GetHashCode() : 0);
                return __r;
            }
        }
        public void Print(PrettyPrinter printer)
        {
            printer.Println("RdSchemaCompareNodeNames (");
            using (printer.IndentCookie())
            {
                printer.Print("sourceObjectName = "); SourceObjectName.PrintEx(printer); printer.Println();
                printer.Print("targetObjectName = "); TargetObjectName.PrintEx(printer); printer.Println();
            }
            printer.Print(")");
        }
        public override string ToString()
        {
            var printer = new SingleLinePrettyPrinter();
            Print(printer);
            return printer.ToString();
        }
        
        public static CtxReadDelegate<RdSchemaCompareNodeNames> Read = (ctx, reader) =>
        {
             // The nullable reader lets a null name written by WriteStringNullable come back as
             // null; both names are read in the order that Write emits them.
             var sourceObjectName = ReadStringNullable(ctx, reader); //INullable: sourceObjectName
             var targetObjectName = ReadStringNullable(ctx, reader); //INullable: targetObjectName
            var res = new RdSchemaCompareNodeNames(
            sourceObjectName, targetObjectName);
            return res;
         };
        /// <summary>
        /// SerializersEx.NullableClass builds this once from Serializers.ReadString, and both reads
        /// above share it; WriteStringNullable below is its counterpart.
        /// </summary>
        public static CtxReadDelegate<string> ReadStringNullable = SerializersEx.NullableClass(Serializers.ReadString);
        public static CtxWriteDelegate<RdSchemaCompareNodeNames> Write = (ctx, writer, value) =>
        {
             var sourceObjectName = value.SourceObjectName;
             var targetObjectName = value.TargetObjectName;
            WriteStringNullable(ctx, writer, sourceObjectName); //INullable: sourceObjectName
            WriteStringNullable(ctx, writer, targetObjectName); //INullable: targetObjectName
        };
        public static CtxWriteDelegate<string> WriteStringNullable = SerializersEx.NullableClass(Serializers.WriteString);
    }
}
