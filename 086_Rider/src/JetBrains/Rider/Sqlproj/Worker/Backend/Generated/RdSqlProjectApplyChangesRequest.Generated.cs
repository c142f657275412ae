/*
 * Carries one batch of file changes for a project: paths added, paths removed and the project's
 * Guid. Both lists are kept by reference, so equality and hashing read their current contents each
 * time they run. Read and Write move the added list, the removed list and the Guid in that order,
 * with the list helpers at the bottom handling the elements.
 */
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Util;
using JetBrains.Rd.Text;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Serialization;
using JetBrains.Serialization;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Rider.Sqlproj.Worker.Backend.Generated;
using JetBrains.Lifetimes;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.dataStructures;
using JetBrains.Util.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

#pragma warning disable CS0169, CS8618

namespace JetBrains.Rider.Sqlproj.Worker.Backend.Generated
{
	public sealed class RdSqlProjectApplyChangesRequest : IPrintable, IEquatable<RdSqlProjectApplyChangesRequest>
	{
		
		[JetBrains.Annotations.NotNullAttribute] 		
		public List<String> AddedFiles
		{
			get;
			private set;
		}
		
		[JetBrains.Annotations.NotNullAttribute] 		
		public List<String> RemovedFiles
		{
			get;
			private set;
		}
		
		public System.Guid ProjectId
		{
			get;
			private set;
		}
		public RdSqlProjectApplyChangesRequest([JetBrains.Annotations.NotNullAttribute] List<String> addedFiles, [JetBrains.Annotations.NotNullAttribute] List<String> removedFiles, System.Guid projectId)
		{
			// Only the lists are checked; Guid is a struct that cannot be null, so Guid.Empty is
			// accepted.
			if (addedFiles == null) throw new System.ArgumentNullException("addedFiles");
			if (removedFiles == null) throw new System.ArgumentNullException("removedFiles");
			
			// The caller's lists are stored, not copied; adding to one afterwards changes this
			// request, its equality and its hash, which matters if it sits in a hash set or
			// dictionary.
			AddedFiles = addedFiles;
			RemovedFiles = removedFiles;
			ProjectId = projectId;
		}
		/// <summary>
		/// Returns the stored list objects themselves, so edits through them reach this request.
		/// </summary>
		public void Deconstruct([JetBrains.Annotations.NotNullAttribute] out List<String> addedFiles, [JetBrains.Annotations.NotNullAttribute] out List<String> removedFiles, out System.Guid projectId)
		{
			addedFiles = AddedFiles;
			removedFiles = RemovedFiles;
			projectId = ProjectId;
		}
		
		
		
		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((RdSqlProjectApplyChangesRequest)obj);
		}
		
		public bool Equals(RdSqlProjectApplyChangesRequest other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			
			// SequenceEqual is order-sensitive and counts duplicates: added files [a, b] and [b,
			// a] are unequal, and so are [a] and [a, a].
			return AddedFiles.SequenceEqual(other.AddedFiles) && RemovedFiles.SequenceEqual(other.RemovedFiles) && ProjectId == other.ProjectId;
		}
		
		[System.Diagnostics.Contracts.Pure]
		public override int GetHashCode()
		{
			unchecked
			{
				var hash = 0;
				hash = hash * 31 + AddedFiles.ContentHashCode();
				hash = hash * 31 + RemovedFiles.ContentHashCode();
				hash = hash * 31 + ProjectId.GetHashCode();
				return hash;
			}
		}
		public void Print(PrettyPrinter printer)
		{
			printer.Println("RdSqlProjectApplyChangesRequest (");
			using (printer.IndentCookie()) 
			{
				printer.Print("addedFiles = "); AddedFiles.PrintEx(printer); printer.Println();
				printer.Print("removedFiles = "); RemovedFiles.PrintEx(printer); printer.Println();
				printer.Print("projectId = "); ProjectId.PrintEx(printer); printer.Println();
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
		/// Lists come first because Write emits them first; the Guid is read last.
		/// </summary>
		public static CtxReadDelegate<RdSqlProjectApplyChangesRequest> Read = (ctx, reader) =>
		{
			var readaddedFiles = ReadStringList(ctx, reader);
			var removedFiles = ReadStringList(ctx, reader);
			var projectId = reader.ReadGuid();
			return new RdSqlProjectApplyChangesRequest(readaddedFiles, removedFiles, projectId);
		};
		
		/// <summary>
		/// Builds a list reader from the per-string reader; it serves both the added and the
		/// removed paths.
		/// </summary>
		public static CtxReadDelegate<List<String>> ReadStringList = SerializersEx.List(Serializers.ReadString);
		
		/// <summary>
		/// Writes in Read's order; value and both its lists must not be null.
		/// </summary>
		public static CtxWriteDelegate<RdSqlProjectApplyChangesRequest> Write = (ctx, writer, value) =>
		{
			WriteStringList(ctx, writer, value.AddedFiles);
			WriteStringList(ctx, writer, value.RemovedFiles);
			writer.Write(value.ProjectId);
		};
		
		
		public static CtxWriteDelegate<List<String>> WriteStringList = SerializersEx.List(Serializers.WriteString);
	}
}
