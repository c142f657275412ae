/*
 * Extends the abstract schema-compare node with a name, an optional element type and a pair of
 * source and target object names. It adds equality, hashing, printing and Rd serialization over
 * all eight values. The constructor passes the five shared values to the base constructor, which
 * stores them before this body runs, and then checks and stores its own three. Its static Read and
 * Write hide the base ones and lay out the element's fields directly, base fields first, while
 * RdSchemaCompareNode.Read and Write go through the polymorphic helpers.
 */
using System;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Util;

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
    public sealed class RdSchemaCompareElement : RdSchemaCompareNode
    {
        public string Name { get; private set;}
        public string ElementType { get; private set;}
        public RdSchemaCompareNodeNames ObjectNames { get; private set;}
        
        public RdSchemaCompareElement(string name, string elementType, RdSchemaCompareNodeNames objectNames, int id, RdSchemaCompareUpdateType updateType, bool canBeToggled, bool isIncluded, bool hasChildren) : base(id, updateType, canBeToggled, isIncluded, hasChildren)
        { //ctor body
            // Name and ObjectNames must not be null, because Equals, GetHashCode and Write use
            // them without guards; only ElementType may be null.
            if (name == null) throw new System.ArgumentNullException("name");
            if (objectNames == null) throw new System.ArgumentNullException("objectNames");
            Name = name;
            ElementType = elementType;
            ObjectNames = objectNames;
            
        }
        
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((RdSchemaCompareElement)obj);
        }
        
        public bool Equals(RdSchemaCompareElement other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            
            // String == is null-aware and ordinal, so two elements whose element types are both
            // null compare equal here. The inherited fields are compared last, so all eight values
            // must match.
            return 
                Name == other.Name &&
                ElementType == other.ElementType &&
                ObjectNames.Equals(other.ObjectNames) &&
                Id.Equals(other.Id) &&
                UpdateType.Equals(other.UpdateType) &&
                CanBeToggled.Equals(other.CanBeToggled) &&
                IsIncluded.Equals(other.IsIncluded) &&
                HasChildren.Equals(other.HasChildren);
        }
        public override int GetHashCode()
        {
            unchecked
            {
                var __r = 0;
                __r = __r * 31 + Name.GetHashCode();
                // A null element type contributes 0 to the hash, in line with the null-aware
                // comparison in Equals.
                __r = __r * 31 + (ElementType != null ? ElementType.GetHashCode() : 0);
                __r = __r * 31 + ObjectNames.GetHashCode();
                __r = __r * 31 + Id.GetHashCode();
                // Every field folds in the same 31-based way, so the order of these lines decides
                // the result; reordering them changes every hash but not equality.
                __r = __r * 31 + UpdateType.GetHashCode();
                __r = __r * 31 + CanBeToggled.GetHashCode();
                __r = __r * 31 + IsIncluded.GetHashCode();
                __r = __r * 31 + HasChildren.GetHashCode();
                return __r;
            }
        }
        public void Print(PrettyPrinter printer)
        {
            printer.Println("RdSchemaCompareElement (");
            using (printer.IndentCookie())
            {
                printer.Print("name = "); Name.PrintEx(printer); printer.Println();
                printer.Print("elementType = "); ElementType.PrintEx(printer); printer.Println();
                printer.Print("objectNames = "); ObjectNames.PrintEx(printer); printer.Println();
                printer.Print("id = "); Id.PrintEx(printer); printer.Println();
                printer.Print("updateType = "); UpdateType.PrintEx(printer); printer.Println();
                printer.Print("canBeToggled = "); CanBeToggled.PrintEx(printer); printer.Println();
                printer.Print("isIncluded = "); IsIncluded.PrintEx(printer); printer.Println();
                printer.Print("hasChildren = "); HasChildren.PrintEx(printer); printer.Println();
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
        /// new hides RdSchemaCompareNode.Read, so RdSchemaCompareElement.Read reads this fixed
        /// layout with no subtype dispatch; code that holds only the base type goes through the
        /// base reader instead.
        /// </summary>
        public new static CtxReadDelegate<RdSchemaCompareElement> Read = (ctx, reader) =>
        {
             // The base fields come first (id, update type, then the toggle, inclusion and
             // children flags), followed by the name, the nullable element type and the object
             // names; Write must emit exactly this sequence.
             var id = reader.ReadInt(); //Primitive: id
             // The enum travels as its underlying int, so the numeric values of its members are
             // part of the wire format; a number with no matching member still casts without
             // error.
             var updateType = (RdSchemaCompareUpdateType)reader.ReadInt(); //Enum: updateType
             var canBeToggled = reader.ReadBool(); //Primitive: canBeToggled
             var isIncluded = reader.ReadBool(); //Primitive: isIncluded
             var hasChildren = reader.ReadBool(); //Primitive: hasChildren
             var name = reader.ReadString(); //String: name
             var elementType = ReadStringNullable(ctx, reader); //INullable: elementType
             var objectNames = RdSchemaCompareNodeNames.Read(ctx, reader);
            var res = new RdSchemaCompareElement(
            name, elementType, objectNames, id, updateType, canBeToggled, isIncluded, hasChildren);
            return res;
         };
        /// <summary>
        /// NullableClass wraps the string reader so that a null element type can be written and
        /// read back as null.
        /// </summary>
        public static CtxReadDelegate<string> ReadStringNullable = SerializersEx.NullableClass(Serializers.ReadString);
        public new static CtxWriteDelegate<RdSchemaCompareElement> Write = (ctx, writer, value) =>
        {
             var id = value.Id;
             var updateType = value.UpdateType;
             var canBeToggled = value.CanBeToggled;
             var isIncluded = value.IsIncluded;
             var hasChildren = value.HasChildren;
             var name = value.Name;
             var elementType = value.ElementType;
             var objectNames = value.ObjectNames;
            writer.Write(id); //Primitive: id
            writer.Write((int)updateType); //Enum: updateType
            writer.Write(canBeToggled); //Primitive: canBeToggled
            writer.Write(isIncluded); //Primitive: isIncluded
            writer.Write(hasChildren); //Primitive: hasChildren
            writer.Write(name); //String: name
            WriteStringNullable(ctx, writer, elementType); //INullable: elementType
            RdSchemaCompareNodeNames.Write(ctx, writer, objectNames);
        };
        public static CtxWriteDelegate<string> WriteStringNullable = SerializersEx.NullableClass(Serializers.WriteString);
    }
}
