/*
 * Pairs a schema-compare node with an optional parent id in a message that can be compared,
 * hashed, printed and sent over an Rd protocol. The node is typed as the abstract
 * RdSchemaCompareNode, so it is read and written through that type's serializers rather than a
 * subclass's own. The parent id travels as a nullable int through the helpers declared beside Read
 * and Write. Read and Write must both keep the node first and the parent id second.
 */
using System;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Util;

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
    public sealed class RdSchemaCompareAddNodeCommand : IPrintable, IEquatable<RdSchemaCompareAddNodeCommand>
    {
        public RdSchemaCompareNode Node { get; private set;}
        public int? ParentId { get; private set;}
        
        public RdSchemaCompareAddNodeCommand( //constructor
            RdSchemaCompareNode node,int? parentId) //params
        { //ctor body
            // Only the node is required; a null ParentId is a valid value and is stored as it is.
            if (node == null) throw new System.ArgumentNullException("node");
            
            Node = node;
            ParentId = parentId;
        }
        public void Deconstruct(out RdSchemaCompareNode node, out int? parentId)
        {
        	node = Node; //output param
        	parentId = ParentId; //output param
        }
        
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((RdSchemaCompareAddNodeCommand)obj);
        }
        
        public bool Equals(RdSchemaCompareAddNodeCommand other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            
            // Nullable equality treats two missing parent ids as equal, and treats a missing id as
            // unequal to any value, including 0.
            return 
                Node.Equals(other.Node) &&
                ParentId.Equals(other.ParentId);
        }
        public override int GetHashCode()
        {
            unchecked
            {
                var __r = 0;
                __r = __r * 31 + Node.GetHashCode();
                // A missing parent contributes 0, the same as a parent id of 0, so those two hash
                // alike while Equals still tells them apart. For example, a node hash N with
                // parent 5 gives N*31 + 5.
                __r = __r * 31 + (ParentId != null ? ParentId.GetHashCode() : 0);
                return __r;
            }
        }
        public void Print(PrettyPrinter printer)
        {
            printer.Println("RdSchemaCompareAddNodeCommand (");
            using (printer.IndentCookie())
            {
                printer.Print("node = "); Node.PrintEx(printer); printer.Println();
                printer.Print("parentId = "); ParentId.PrintEx(printer); printer.Println();
            }
            printer.Print(")");
        }
        public override string ToString()
        {
            var printer = new SingleLinePrettyPrinter();
            Print(printer);
            return printer.ToString();
        }
        
        public static CtxReadDelegate<RdSchemaCompareAddNodeCommand> Read = (ctx, reader) =>
        {
             // The node goes through the base type's reader rather than a subclass's own Read,
             // matching RdSchemaCompareNode.Write in the Write delegate below.
             var node = RdSchemaCompareNode.Read(ctx, reader); //Abstract: node
             var parentId = ReadIntNullable(ctx, reader); //INullable: parentId
            var res = new RdSchemaCompareAddNodeCommand(
            node, parentId);
            return res;
         };
        /// <summary>
        /// NullableStruct wraps the plain int reader so that a missing value can be read back as
        /// null; WriteIntNullable is its writing counterpart.
        /// </summary>
        public static CtxReadDelegate<int?> ReadIntNullable = SerializersEx.NullableStruct(Serializers.ReadInt);
        public static CtxWriteDelegate<RdSchemaCompareAddNodeCommand> Write = (ctx, writer, value) =>
        {
             var node = value.Node;
             var parentId = value.ParentId;
            RdSchemaCompareNode.Write(ctx, writer, node); //Abstract: node
            WriteIntNullable(ctx, writer, parentId); //INullable: parentId
        };
        public static CtxWriteDelegate<int?> WriteIntNullable = SerializersEx.NullableStruct(Serializers.WriteInt);
    }
}
