/*
 * Holds one profiler sample node as an immutable value: a required qualified name, a duration, a
 * frame percentage, a memory allocation, a child count and a flag for profiler markers. Unlike
 * ModelUnityProfilerSampleInfo it carries no parent list or stats, only flat fields. Equals and
 * GetHashCode cover all six fields by value, and Print and ToString render them. Read and Write
 * move the fields through the rd stream in declaration order.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Util;

namespace JetBrains.Rider.Model.Unity.FrontendBackend {
	// Generated implementation of ProfilerModelSample
	public sealed class ProfilerModelSample : IPrintable, IEquatable<ProfilerModelSample> {
		[NotNull]
		public string QualifiedName { get; }
		public double Duration { get; }
		public double FramePercentage { get; }
		public long MemoryAllocation { get; }
		public int ChildrenCount { get; }
		public bool IsProfilerMarker { get; }
		
		public ProfilerModelSample([NotNull] string qualifiedName, double duration, double framePercentage, long memoryAllocation, int childrenCount, bool isProfilerMarker) {
			// The qualified name is the only reference-type field and the only one checked. The
			// numeric fields and the flag accept any value, including negatives.
			if (qualifiedName == null) throw new ArgumentNullException("qualifiedName");
			QualifiedName = qualifiedName;
			Duration = duration;
			FramePercentage = framePercentage;
			MemoryAllocation = memoryAllocation;
			ChildrenCount = childrenCount;
			IsProfilerMarker = isProfilerMarker;
		}
		public void Deconstruct([NotNull] out string qualifiedName, out double duration, out double framePercentage, out long memoryAllocation, out int childrenCount, out bool isProfilerMarker) {
			qualifiedName = QualifiedName;
			duration = Duration;
			framePercentage = FramePercentage;
			memoryAllocation = MemoryAllocation;
			childrenCount = ChildrenCount;
			isProfilerMarker = IsProfilerMarker;
		}
		
		
		public override bool Equals(object obj) {
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			return obj.GetType() == GetType() && Equals((ProfilerModelSample) obj);
		}
		
		public bool Equals(ProfilerModelSample other) {
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// Every field takes part, so two samples with the same name but a different
			// ChildrenCount or marker flag are unequal.
			return 
				QualifiedName == other.QualifiedName && 
				Duration == other.Duration && 
				FramePercentage == other.FramePercentage && 
				MemoryAllocation == other.MemoryAllocation && 
				ChildrenCount == other.ChildrenCount && 
				IsProfilerMarker == other.IsProfilerMarker;
		}
		
		public override int GetHashCode() {
			unchecked {
				var hash = 0;
				hash = hash * 31 + QualifiedName.GetHashCode();
				hash = hash * 31 + Duration.GetHashCode();
				hash = hash * 31 + FramePercentage.GetHashCode();
				hash = hash * 31 + MemoryAllocation.GetHashCode();
				// In the last two steps, with ChildrenCount 3 and IsProfilerMarker true, the
				// running hash h becomes (h * 31 + 3) * 31 + 1, since a true bool hashes to 1. The
				// unchecked block keeps the overflow of such products from throwing.
				hash = hash * 31 + ChildrenCount.GetHashCode();
				hash = hash * 31 + IsProfilerMarker.GetHashCode();
				return hash;
			}
		}
		
		public void Print(PrettyPrinter printer) {
			printer.Println("ProfilerModelSample (");
			using (printer.IndentCookie()) {
				printer.Print("qualifiedName = "); QualifiedName.PrintEx(printer); printer.Println();
				printer.Print("duration = "); Duration.PrintEx(printer); printer.Println();
				printer.Print("framePercentage = "); FramePercentage.PrintEx(printer); printer.Println();
				printer.Print("memoryAllocation = "); MemoryAllocation.PrintEx(printer); printer.Println();
				printer.Print("childrenCount = "); ChildrenCount.PrintEx(printer); printer.Println();
				printer.Print("isProfilerMarker = "); IsProfilerMarker.PrintEx(printer); printer.Println();
			}
			printer.Print(")");
		}
		/// <summary>
		/// Formats through Print with a single-line printer, so Print remains the one place that
		/// decides field labels and order.
		/// </summary>
		public override string ToString() {
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}

		
		
		
		#region Serializer
		
		/// <summary>
		/// The read order must match Write exactly: the string comes first, then two doubles, a
		/// long, an int and the bool.
		/// </summary>
		public static CtxReadDelegate<ProfilerModelSample> Read = (ctx, reader) => {
			var qualifiedName = reader.ReadString();
			var duration = reader.ReadDouble();
			var framePercentage = reader.ReadDouble();
			var memoryAllocation = reader.ReadLong();
			var childrenCount = reader.ReadInt();
			var isProfilerMarker = reader.ReadBool();
			return new ProfilerModelSample(qualifiedName, duration, framePercentage, memoryAllocation, childrenCount, isProfilerMarker);
		};
		
		/// <summary>
		/// Writes QualifiedName with the plain string serializer, since the constructor never lets
		/// it be null.
		/// </summary>
		public static CtxWriteDelegate<ProfilerModelSample> Write = (ctx, writer, value) => {
			writer.Write(value.QualifiedName);
			writer.Write(value.Duration);
			writer.Write(value.FramePercentage);
			writer.Write(value.MemoryAllocation);
			writer.Write(value.ChildrenCount);
			writer.Write(value.IsProfilerMarker);
		};
		#endregion
	}
}
