/*
 * Holds three lists of file paths, labelled added, removed and updated, in one message that can be
 * compared, hashed, printed and sent over an Rd protocol. The list references are fixed after
 * construction, and the constructor rejects null lists, so every other member uses the lists
 * without checks. Read and Write are static delegates that must handle the three lists in the same
 * order: added, removed, then updated. Each list goes through the shared string-list serializers
 * declared beside them. Equality and hashing both look at list contents in order, so two requests
 * built from separate but identical lists compare equal.
 */
using System;
using System.Linq;
using JetBrains.Collections;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Util;

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
    public sealed class RdRefreshFileSystemRequest : IPrintable, IEquatable<RdRefreshFileSystemRequest>
    {
        public System.Collections.Generic.List<System.String> AddedFiles { get; private set;}
        public System.Collections.Generic.List<System.String> RemovedFiles { get; private set;}
        public System.Collections.Generic.List<System.String> UpdatedFiles { get; private set;}
        
        public RdRefreshFileSystemRequest( //constructor
            System.Collections.Generic.List<System.String> addedFiles,System.Collections.Generic.List<System.String> removedFiles,System.Collections.Generic.List<System.String> updatedFiles) //params
        { //ctor body
            // A null list is refused here rather than later, because Equals, GetHashCode, Print
            // and Write all call methods on each list without null guards.
            if (addedFiles == null) throw new System.ArgumentNullException("addedFiles");
            if (removedFiles == null) throw new System.ArgumentNullException("removedFiles");
            if (updatedFiles == null) throw new System.ArgumentNullException("updatedFiles");
            
            AddedFiles = addedFiles;
            RemovedFiles = removedFiles;
            UpdatedFiles = updatedFiles;
        }
        /// <summary>
        /// Hands back the same list instances the request holds, not copies, so changes made
        /// through a deconstructed list show up in the request too.
        /// </summary>
        public void Deconstruct(out System.Collections.Generic.List<System.String> addedFiles, out System.Collections.Generic.List<System.String> removedFiles, out System.Collections.Generic.List<System.String> updatedFiles)
        {
        	addedFiles = AddedFiles; //output param
        	removedFiles = RemovedFiles; //output param
        	updatedFiles = UpdatedFiles; //output param
        }
        
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((RdRefreshFileSystemRequest)obj);
        }
        
        public bool Equals(RdRefreshFileSystemRequest other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            
            // SequenceEqual compares element by element in order, with strings compared by value,
            // so ["a","b"] and ["b","a"] are not equal and a repeated path counts each time.
            return 
                AddedFiles.SequenceEqual(other.AddedFiles) &&
                RemovedFiles.SequenceEqual(other.RemovedFiles) &&
                UpdatedFiles.SequenceEqual(other.UpdatedFiles);
        }
        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-add wrap on overflow instead of throwing in a
            // checked context. With list hashes h1, h2 and h3 the result is 961*h1 + 31*h2 + h3,
            // so swapping two lists changes the hash. Because the lists stay mutable, editing one
            // after the request is used as a hash key changes this value.
            unchecked
            {
                var __r = 0;
                __r = __r * 31 + AddedFiles.ContentHashCode();
                __r = __r * 31 + RemovedFiles.ContentHashCode();
                __r = __r * 31 + UpdatedFiles.ContentHashCode();
                return __r;
            }
        }
        public void Print(PrettyPrinter printer)
        {
            printer.Println("RdRefreshFileSystemRequest (");
            // The cookie indents the three field lines and is disposed at the end of the block, so
            // the closing parenthesis prints at the outer level.
            using (printer.IndentCookie())
            {
                printer.Print("addedFiles = "); AddedFiles.PrintEx(printer); printer.Println();
                printer.Print("removedFiles = "); RemovedFiles.PrintEx(printer); printer.Println();
                printer.Print("updatedFiles = "); UpdatedFiles.PrintEx(printer); printer.Println();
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
        /// The lambda looks up ReadStringList only when it runs, after static initialization has
        /// assigned it, even though that field is declared below.
        /// </summary>
        public static CtxReadDelegate<RdRefreshFileSystemRequest> Read = (ctx, reader) =>
        {
             // The wire order is added, removed, updated, and it must match the three
             // WriteStringList calls in Write; reordering only one side hands each list to the
             // wrong property on the other end.
             var addedFiles = ReadStringList(ctx, reader); //field
             var removedFiles = ReadStringList(ctx, reader); //field
             var updatedFiles = ReadStringList(ctx, reader); //field
            var res = new RdRefreshFileSystemRequest(
            addedFiles, removedFiles, updatedFiles);
            return res;
         };
        /// <summary>
        /// SerializersEx.List turns the single-string reader into a reader for a whole list of
        /// strings; WriteStringList below is its writing counterpart.
        /// </summary>
        public static CtxReadDelegate<System.Collections.Generic.List<System.String>> ReadStringList = SerializersEx.List(Serializers.ReadString);
        
        
        public static CtxWriteDelegate<RdRefreshFileSystemRequest> Write = (ctx, writer, value) =>
        {
             var addedFiles = value.AddedFiles;
             var removedFiles = value.RemovedFiles;
             var updatedFiles = value.UpdatedFiles;
            WriteStringList(ctx, writer, addedFiles); //field
            WriteStringList(ctx, writer, removedFiles); //field
            WriteStringList(ctx, writer, updatedFiles); //field
        };
        public static CtxWriteDelegate<System.Collections.Generic.List<System.String>> WriteStringList = SerializersEx.List(Serializers.WriteString);
    }
}
