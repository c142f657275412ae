/*
 * Carries an immutable pair of a frame index and a duration as an rd protocol value. Equality and
 * hashing compare both fields by value, and Print and ToString render them. The static Read and
 * Write delegates carry the same two fields over the wire in a fixed order that both sides must
 * share.
 */
using System;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Util;

namespace JetBrains.Rider.Model.Unity.FrontendBackend {
	// Generated implementation of LogSnapshotFetchedArgs
	public sealed class LogSnapshotFetchedArgs : IPrintable, IEquatable<LogSnapshotFetchedArgs> {
		public int FrameIndex { get; }
		public long Duration { get; }
		
		public LogSnapshotFetchedArgs(int frameIndex, long duration) {
			FrameIndex = frameIndex;
			Duration = duration;
		}
		public void Deconstruct(out int frameIndex, out long duration) {
			frameIndex = FrameIndex;
			duration = Duration;
		}
		
		
		public override bool Equals(object obj) {
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// The exact-type test means an object of another runtime type never compares equal,
			// even when its fields match.
			return obj.GetType() == GetType() && Equals((LogSnapshotFetchedArgs) obj);
		}
		
		public bool Equals(LogSnapshotFetchedArgs other) {
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			return 
				FrameIndex == other.FrameIndex && 
				Duration == other.Duration;
		}
		
		public override int GetHashCode() {
			unchecked {
				var hash = 0;
				// The unchecked block lets the multiply-and-add wrap on overflow instead of
				// throwing. For FrameIndex 2 and Duration 5 the result is 2 * 31 + 5 = 67.
				hash = hash * 31 + FrameIndex.GetHashCode();
				hash = hash * 31 + Duration.GetHashCode();
				return hash;
			}
		}
		
		public void Print(PrettyPrinter printer) {
			printer.Println("LogSnapshotFetchedArgs (");
			using (printer.IndentCookie()) {
				printer.Print("frameIndex = "); FrameIndex.PrintEx(printer); printer.Println();
				printer.Print("duration = "); Duration.PrintEx(printer); printer.Println();
			}
			printer.Print(")");
		}
		public override string ToString() {
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}

		
		
		
		#region Serializer
		
		public static CtxReadDelegate<LogSnapshotFetchedArgs> Read = (ctx, reader) => {
			var frameIndex = reader.ReadInt();
			var duration = reader.ReadLong();
			return new LogSnapshotFetchedArgs(frameIndex, duration);
		};
		
		public static CtxWriteDelegate<LogSnapshotFetchedArgs> Write = (ctx, writer, value) => {
			writer.Write(value.FrameIndex);
			writer.Write(value.Duration);
		};
		#endregion
	}
}
