/*
 * Pairs a node id with an inclusion flag in a message that can be compared, hashed, printed and
 * sent over an Rd protocol. Both fields are value types, so the constructor has no null checks and
 * every member uses them directly. Read and Write handle the id first and the flag second, and
 * both sides must keep that order.
 */
using System;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Util;

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
    public sealed class RdSchemaCompareChangeInclusionCommand : IPrintable, IEquatable<RdSchemaCompareChangeInclusionCommand>
    {
        public int NodeId { get; private set;}
        public bool IsIncluded { get; private set;}
        
        public RdSchemaCompareChangeInclusionCommand( //constructor
            System.Int32 nodeId,System.Boolean isIncluded) //params
        { //ctor body
            
            NodeId = nodeId;
            IsIncluded = isIncluded;
        }
        public void Deconstruct(out System.Int32 nodeId, out System.Boolean isIncluded)
        {
        	nodeId = NodeId; //output param
        	isIncluded = IsIncluded; //output param
        }
        
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((RdSchemaCompareChangeInclusionCommand)obj);
        }
        
        public bool Equals(RdSchemaCompareChangeInclusionCommand other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            
            // Both fields must match, so the same id with a different flag is a different command.
            return 
                NodeId == other.NodeId &&
                IsIncluded == other.IsIncluded;
        }
        public override int GetHashCode()
        {
            unchecked
            {
                var __r = 0;
                // For example, NodeId 7 with IsIncluded true gives (0*31 + 7)*31 + 1 = 218,
                // because an int hashes to itself and true hashes to 1; with false the result is
                // 217.
                __r = __r * 31 + NodeId.GetHashCode();
                __r = __r * 31 + IsIncluded.GetHashCode();
                return __r;
            }
        }
        public void Print(PrettyPrinter printer)
        {
            printer.Println("RdSchemaCompareChangeInclusionCommand (");
            using (printer.IndentCookie())
            {
                printer.Print("nodeId = "); NodeId.PrintEx(printer); printer.Println();
                printer.Print("isIncluded = "); IsIncluded.PrintEx(printer); printer.Println();
            }
            printer.Print(")");
        }
        public override string ToString()
        {
            var printer = new SingleLinePrettyPrinter();
            Print(printer);
            return printer.ToString();
        }
        
        public static CtxReadDelegate<RdSchemaCompareChangeInclusionCommand> Read = (ctx, reader) =>
        {
             // This must mirror Write exactly: reading the bool before the int, or changing the
             // type of either field, would misread the message.
             var nodeId = reader.ReadInt(); //Primitive: nodeId
             var isIncluded = reader.ReadBool(); //Primitive: isIncluded
            var res = new RdSchemaCompareChangeInclusionCommand(
            nodeId, isIncluded);
            return res;
         };
        
        public static CtxWriteDelegate<RdSchemaCompareChangeInclusionCommand> Write = (ctx, writer, value) =>
        {
             var nodeId = value.NodeId;
             var isIncluded = value.IsIncluded;
            writer.Write(nodeId); //Primitive: nodeId
            writer.Write(isIncluded); //Primitive: isIncluded
        };
    }
}
