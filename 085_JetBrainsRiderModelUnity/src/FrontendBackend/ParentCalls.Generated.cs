/*
 * Records one caller of a profiler sample: a required qualified name, a duration, a frame
 * percentage and an optional name of a real parent. It is the element type that
 * ModelUnityProfilerSampleInfo keeps in its Parents list and serializes through ParentCalls.Read
 * and ParentCalls.Write. Equality and hashing cover all four fields by value. The serializer
 * writes the fields in declaration order and passes the optional name through a nullable string
 * wrapper.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Util;

namespace JetBrains.Rider.Model.Unity.FrontendBackend {
	// Generated implementation of ParentCalls
	public sealed class ParentCalls : IPrintable, IEquatable<ParentCalls> {
		[NotNull]
		public string QualifiedName { get; }
		public double Duration { get; }
		public double FramePercentage { get; }
		[CanBeNull]
		public string RealParentQualifiedName { get; }
		
		public ParentCalls([NotNull] string qualifiedName, double duration, double framePercentage, [CanBeNull] string realParentQualifiedName) {
			// Only the qualified name is required; a null real parent name is stored as is.
			if (qualifiedName == null) throw new ArgumentNullException("qualifiedName");
			QualifiedName = qualifiedName;
			Duration = duration;
			FramePercentage = framePercentage;
			RealParentQualifiedName = realParentQualifiedName;
		}
		public void Deconstruct([NotNull] out string qualifiedName, out double duration, out double framePercentage, [CanBeNull] out string realParentQualifiedName) {
			qualifiedName = QualifiedName;
			duration = Duration;
			framePercentage = FramePercentage;
			realParentQualifiedName = RealParentQualifiedName;
		}
		
		
		public override bool Equals(object obj) {
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			return obj.GetType() == GetType() && Equals((ParentCalls) obj);
		}
		
		public bool Equals(ParentCalls other) {
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// Strings compare by value. The static Equals call on the optional name treats two
			// nulls as equal and a null against a string as unequal.
			return 
				QualifiedName == other.QualifiedName && 
				Duration == other.Duration && 
				FramePercentage == other.FramePercentage && 
				Equals(RealParentQualifiedName, other.RealParentQualifiedName);
		}
		
		public override int GetHashCode() {
			unchecked {
				var hash = 0;
				hash = hash * 31 + QualifiedName.GetHashCode();
				hash = hash * 31 + Duration.GetHashCode();
				hash = hash * 31 + FramePercentage.GetHashCode();
				// A null optional name adds 0, which matches Equals treating two nulls as equal.
				hash = hash * 31 + (RealParentQualifiedName != null ? RealParentQualifiedName.GetHashCode() : 0);
				return hash;
			}
		}
		
		public void Print(PrettyPrinter printer) {
			printer.Println("ParentCalls (");
			using (printer.IndentCookie()) {
				printer.Print("qualifiedName = "); QualifiedName.PrintEx(printer); printer.Println();
				printer.Print("duration = "); Duration.PrintEx(printer); printer.Println();
				printer.Print("framePercentage = "); FramePercentage.PrintEx(printer); printer.Println();
				printer.Print("realParentQualifiedName = "); RealParentQualifiedName.PrintEx(printer); printer.Println();
			}
			printer.Print(")");
		}
		public override string ToString() {
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}

		
		
		
		#region Serializer
		
		public static CtxReadDelegate<ParentCalls> Read = (ctx, reader) => {
			var qualifiedName = reader.ReadString();
			var duration = reader.ReadDouble();
			var framePercentage = reader.ReadDouble();
			// The optional name goes through the nullable wrapper while qualifiedName is read
			// plainly, so the two string fields are read differently and must stay in these
			// positions.
			var realParentQualifiedName = ReadStringNullable.Invoke(ctx, reader);
			return new ParentCalls(qualifiedName, duration, framePercentage, realParentQualifiedName);
		};
		public static CtxReadDelegate<string> ReadStringNullable = SerializersEx.NullableClass(Serializers.ReadString);
		
		public static CtxWriteDelegate<ParentCalls> Write = (ctx, writer, value) => {
			writer.Write(value.QualifiedName);
			writer.Write(value.Duration);
			writer.Write(value.FramePercentage);
			WriteStringNullable.Invoke(ctx, writer, value.RealParentQualifiedName);
		};
		/// <summary>
		/// Mirrors ReadStringNullable; both must wrap the matching plain string serializer for a
		/// null to round-trip.
		/// </summary>
		public static CtxWriteDelegate<string> WriteStringNullable = SerializersEx.NullableClass(Serializers.WriteString);
		#endregion
	}
}
