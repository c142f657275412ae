/*
 * Describes one profiler sample as an immutable value: timing, frame share, memory allocation,
 * call count, an optional list of ParentCalls, a Stats object and a qualified name. The
 * constructor rejects a null stats or name, so Parents is the only field that may be null. Equals
 * and GetHashCode compare every field, and the list is compared element by element in order. Read
 * and Write move the fields through the rd stream in one fixed order, handing the list to
 * ParentCalls and the nested object to Stats.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Util;

namespace JetBrains.Rider.Model.Unity.FrontendBackend {
	// Generated implementation of ModelUnityProfilerSampleInfo
	public sealed class ModelUnityProfilerSampleInfo : IPrintable, IEquatable<ModelUnityProfilerSampleInfo> {
		public double Milliseconds { get; }
		public double FramePercentage { get; }
		public long MemoryAllocation { get; }
		[CanBeNull]
		public List<ParentCalls> Parents { get; }
		public int CallesCount { get; }
		[NotNull]
		public Stats Stats { get; }
		[NotNull]
		public string QualifiedName { get; }
		
		public ModelUnityProfilerSampleInfo(double milliseconds, double framePercentage, long memoryAllocation, [CanBeNull] List<ParentCalls> parents, int callesCount, [NotNull] Stats stats, [NotNull] string qualifiedName) {
			// Only these two are checked; a null Parents is accepted and stored as is.
			if (stats == null) throw new ArgumentNullException("stats");
			if (qualifiedName == null) throw new ArgumentNullException("qualifiedName");
			Milliseconds = milliseconds;
			FramePercentage = framePercentage;
			MemoryAllocation = memoryAllocation;
			// The list is stored by reference, not copied, so later changes the caller makes to it
			// show through this object and its hash.
			Parents = parents;
			CallesCount = callesCount;
			Stats = stats;
			QualifiedName = qualifiedName;
		}
		public void Deconstruct(out double milliseconds, out double framePercentage, out long memoryAllocation, [CanBeNull] out List<ParentCalls> parents, out int callesCount, [NotNull] out Stats stats, [NotNull] out string qualifiedName) {
			milliseconds = Milliseconds;
			framePercentage = FramePercentage;
			memoryAllocation = MemoryAllocation;
			parents = Parents;
			callesCount = CallesCount;
			stats = Stats;
			qualifiedName = QualifiedName;
		}
		
		
		public override bool Equals(object obj) {
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			return obj.GetType() == GetType() && Equals((ModelUnityProfilerSampleInfo) obj);
		}
		
		public bool Equals(ModelUnityProfilerSampleInfo other) {
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// A null list equals only another null list, so a null list and an empty list differ.
			// SequenceEqual is order-sensitive, so the same ParentCalls in a different order make
			// two samples unequal.
			return 
				Milliseconds == other.Milliseconds && 
				FramePercentage == other.FramePercentage && 
				MemoryAllocation == other.MemoryAllocation && 
				(Parents == null ? other.Parents == null : other.Parents != null && Parents.SequenceEqual(other.Parents)) && 
				CallesCount == other.CallesCount && 
				Equals(Stats, other.Stats) && 
				QualifiedName == other.QualifiedName;
		}
		
		public override int GetHashCode() {
			unchecked {
				var hash = 0;
				hash = hash * 31 + Milliseconds.GetHashCode();
				hash = hash * 31 + FramePercentage.GetHashCode();
				hash = hash * 31 + MemoryAllocation.GetHashCode();
				// A null list contributes 0, which keeps the hash defined when Parents is absent.
				hash = hash * 31 + (Parents != null ? Parents.ContentHashCode() : 0);
				hash = hash * 31 + CallesCount.GetHashCode();
				hash = hash * 31 + Stats.GetHashCode();
				hash = hash * 31 + QualifiedName.GetHashCode();
				return hash;
			}
		}
		
		public void Print(PrettyPrinter printer) {
			printer.Println("ModelUnityProfilerSampleInfo (");
			using (printer.IndentCookie()) {
				printer.Print("milliseconds = "); Milliseconds.PrintEx(printer); printer.Println();
				printer.Print("framePercentage = "); FramePercentage.PrintEx(printer); printer.Println();
				printer.Print("memoryAllocation = "); MemoryAllocation.PrintEx(printer); printer.Println();
				printer.Print("parents = "); Parents.PrintEx(printer); printer.Println();
				printer.Print("callesCount = "); CallesCount.PrintEx(printer); printer.Println();
				printer.Print("stats = "); Stats.PrintEx(printer); printer.Println();
				printer.Print("qualifiedName = "); QualifiedName.PrintEx(printer); printer.Println();
			}
			printer.Print(")");
		}
		/// <summary>
		/// ToString reuses Print with a SingleLinePrettyPrinter, so the labels and field order come
		/// from Print alone.
		/// </summary>
		public override string ToString() {
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}

		
		
		
		#region Serializer
		
		/// <summary>
		/// Fields are read in the order Write emits them. Moving a field in one delegate without
		/// the other shifts every later value.
		/// </summary>
		public static CtxReadDelegate<ModelUnityProfilerSampleInfo> Read = (ctx, reader) => {
			var milliseconds = reader.ReadDouble();
			var framePercentage = reader.ReadDouble();
			var memoryAllocation = reader.ReadLong();
			// ReadParentCallsListNullable is declared further down, but the lambda looks up that
			// static field only when it runs, after all static initializers have finished.
			var parents = ReadParentCallsListNullable.Invoke(ctx, reader);
			var callesCount = reader.ReadInt();
			// The namespace-qualified name selects the Stats type's serializer rather than this
			// class's Stats property.
			var stats = Rider.Model.Unity.FrontendBackend.Stats.Read(ctx, reader);
			var qualifiedName = reader.ReadString();
			return new ModelUnityProfilerSampleInfo(milliseconds, framePercentage, memoryAllocation, parents, callesCount, stats, qualifiedName);
		};
		/// <summary>
		/// Built by wrapping ParentCalls.Read in a list reader and then in a nullable wrapper, so a
		/// null list written by WriteParentCallsListNullable reads back as null.
		/// </summary>
		public static CtxReadDelegate<List<ParentCalls>> ReadParentCallsListNullable = SerializersEx.NullableClass(SerializersEx.List(ParentCalls.Read));
		
		public static CtxWriteDelegate<ModelUnityProfilerSampleInfo> Write = (ctx, writer, value) => {
			writer.Write(value.Milliseconds);
			writer.Write(value.FramePercentage);
			writer.Write(value.MemoryAllocation);
			WriteParentCallsListNullable.Invoke(ctx, writer, value.Parents);
			writer.Write(value.CallesCount);
			Rider.Model.Unity.FrontendBackend.Stats.Write(ctx, writer, value.Stats);
			writer.Write(value.QualifiedName);
		};
		public static CtxWriteDelegate<List<ParentCalls>> WriteParentCallsListNullable = SerializersEx.NullableClass(SerializersEx.List(ParentCalls.Write));
		#endregion
	}
}
