/*
 * Holds the five values that every schema-compare node shares, set once through the protected
 * constructor. Nodes are serialized through Rd's Polymorphic helpers, so a field typed as this
 * abstract class can carry any subclass.
 */
using JetBrains.Rd;
using JetBrains.Rd.Impl;

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
    public abstract class RdSchemaCompareNode
    {
        public int Id { get; private set; }
        public RdSchemaCompareUpdateType UpdateType { get; private set; }
        public bool CanBeToggled { get; private set; }
        public bool IsIncluded { get; private set; }
        public bool HasChildren { get; private set; }
        
        protected RdSchemaCompareNode( int id,RdSchemaCompareUpdateType updateType,bool canBeToggled,bool isIncluded,bool hasChildren)
        {
        	Id = id;
        	UpdateType = updateType;
        	CanBeToggled = canBeToggled;
        	IsIncluded = isIncluded;
        	HasChildren = hasChildren;
        }
        
        /// <summary>
        /// RdSchemaCompareNode_Unknown.Read is passed to ReadAbstract as its fallback reader.
        /// </summary>
        public static CtxReadDelegate<RdSchemaCompareNode> Read = Polymorphic<RdSchemaCompareNode>.ReadAbstract(RdSchemaCompareNode_Unknown.Read);
        public static CtxWriteDelegate<RdSchemaCompareNode> Write = Polymorphic<RdSchemaCompareNode>.Write;
    }
}
