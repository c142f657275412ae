/*
 * Bundles the XML schema collections that a SQL project update adds or updates and those it
 * removes, as a value sent over the Rd protocol. The constructor takes two non-null lists,
 * equality and hashing look at their contents in order, and Print lays the lists out indented.
 * Read and Write hand each list to a list serializer built from its element type's own Read or
 * Write. The create-or-update list goes first and the remove list second.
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
    /// <summary>
    /// <p>Represents changes to the project XML schema collections.</p>
    /// </summary>
    public sealed class RdSqlProjectXmlSchemasChanges : IPrintable, IEquatable<RdSqlProjectXmlSchemasChanges>
    {
        [JetBrains.Annotations.NotNull]
        public List<RdSqlProjectAddOrUpdateXmlSchemaCollection> SchemasToCreateOrUpdate { get; private set; }
        [JetBrains.Annotations.NotNull]
        public List<RdSqlProjectRemoveXmlSchemaCollection> SchemasToRemove { get; private set; }
        
        public RdSqlProjectXmlSchemasChanges([JetBrains.Annotations.NotNull] List<RdSqlProjectAddOrUpdateXmlSchemaCollection> schemasToCreateOrUpdate, [JetBrains.Annotations.NotNull] List<RdSqlProjectRemoveXmlSchemaCollection> schemasToRemove)
        {
            // Empty lists are allowed and only null is refused. The lists are stored as given, not
            // copied, so later changes the caller makes to them show up in this instance, its
            // equality and its hash.
            if (schemasToCreateOrUpdate == null) throw new System.ArgumentNullException("schemasToCreateOrUpdate");
            if (schemasToRemove == null) throw new System.ArgumentNullException("schemasToRemove");
            SchemasToCreateOrUpdate = schemasToCreateOrUpdate;
            SchemasToRemove = schemasToRemove;
        }
        public void Deconstruct([JetBrains.Annotations.NotNull] out List<RdSqlProjectAddOrUpdateXmlSchemaCollection> schemasToCreateOrUpdate, [JetBrains.Annotations.NotNull] out List<RdSqlProjectRemoveXmlSchemaCollection> schemasToRemove)
        {
            schemasToCreateOrUpdate = SchemasToCreateOrUpdate;
            schemasToRemove = SchemasToRemove;
        }
        
        #region Equals
        
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((RdSqlProjectXmlSchemasChanges) obj);
        }
        public bool Equals(RdSqlProjectXmlSchemasChanges other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // SequenceEqual compares element by element in order, so the same schemas listed in a
            // different order make two changes unequal.
            return SchemasToCreateOrUpdate.SequenceEqual(other.SchemasToCreateOrUpdate) && SchemasToRemove.SequenceEqual(other.SchemasToRemove);
        }
        public override int GetHashCode()
        {
            unchecked
            {
                var hash = 0;
                // ContentHashCode goes by the lists' elements, in line with the element-wise
                // Equals. As elsewhere, the parts combine as hash*31 plus the next part, wrapping
                // on overflow.
                hash = hash * 31 + (SchemasToCreateOrUpdate.ContentHashCode());
                hash = hash * 31 + (SchemasToRemove.ContentHashCode());
                return hash;
            }
        }
        #endregion
        #region Printable
        public void Print(PrettyPrinter printer)
        {
            printer.Println("RdSqlProjectXmlSchemasChanges (");
            using (printer.IndentCookie()) 
            {
                // Both lists print inside the indent cookie, one level deeper than the opening
                // line.
                printer.Print("schemasToCreateOrUpdate = "); SchemasToCreateOrUpdate.PrintEx(printer); printer.Println();
                printer.Print("schemasToRemove = "); SchemasToRemove.PrintEx(printer); printer.Println();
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
        
        public static CtxReadDelegate<RdSqlProjectXmlSchemasChanges> Read = (ctx, reader) =>
        {
            // The create-or-update list is read before the remove list, the order Write uses. The
            // list readers are static fields declared below; this lambda looks them up only when
            // it runs, after every static initializer has finished.
            var schemasToCreateOrUpdate = JetBrains.Rider.Model.BackendToSqlProjWorkerModel.RdSqlProjectXmlSchemasChanges.ReadRdSqlProjectAddOrUpdateXmlSchemaCollectionList(ctx, reader);
            var schemasToRemove = JetBrains.Rider.Model.BackendToSqlProjWorkerModel.RdSqlProjectXmlSchemasChanges.ReadRdSqlProjectRemoveXmlSchemaCollectionList(ctx, reader);
            return new RdSqlProjectXmlSchemasChanges(schemasToCreateOrUpdate, schemasToRemove);
        };
        
        /// <summary>
        /// Each list reader is the element's Read turned by List() into a reader of a whole list.
        /// </summary>
        public static CtxReadDelegate<List<RdSqlProjectAddOrUpdateXmlSchemaCollection>> ReadRdSqlProjectAddOrUpdateXmlSchemaCollectionList = JetBrains.Rider.Model.BackendToSqlProjWorkerModel.RdSqlProjectAddOrUpdateXmlSchemaCollection.Read.List();
        public static CtxReadDelegate<List<RdSqlProjectRemoveXmlSchemaCollection>> ReadRdSqlProjectRemoveXmlSchemaCollectionList = JetBrains.Rider.Model.BackendToSqlProjWorkerModel.RdSqlProjectRemoveXmlSchemaCollection.Read.List();
        
        public static CtxWriteDelegate<RdSqlProjectXmlSchemasChanges> Write = (ctx, writer, value) =>
        {
            // Writes in the order Read expects, create-or-update first and then remove; swapping
            // them would make the other side read each list as the wrong element type.
            JetBrains.Rider.Model.BackendToSqlProjWorkerModel.RdSqlProjectXmlSchemasChanges.WriteRdSqlProjectAddOrUpdateXmlSchemaCollectionList(ctx, writer, value.SchemasToCreateOrUpdate);
            JetBrains.Rider.Model.BackendToSqlProjWorkerModel.RdSqlProjectXmlSchemasChanges.WriteRdSqlProjectRemoveXmlSchemaCollectionList(ctx, writer, value.SchemasToRemove);
        };
        
        /// <summary>
        /// Mirrors the readers above, built the same way from each element type's Write.
        /// </summary>
        public static CtxWriteDelegate<List<RdSqlProjectAddOrUpdateXmlSchemaCollection>> WriteRdSqlProjectAddOrUpdateXmlSchemaCollectionList = JetBrains.Rider.Model.BackendToSqlProjWorkerModel.RdSqlProjectAddOrUpdateXmlSchemaCollection.Write.List();
        public static CtxWriteDelegate<List<RdSqlProjectRemoveXmlSchemaCollection>> WriteRdSqlProjectRemoveXmlSchemaCollectionList = JetBrains.Rider.Model.BackendToSqlProjWorkerModel.RdSqlProjectRemoveXmlSchemaCollection.Write.List();
    }
}
