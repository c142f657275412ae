/*
 * Extends the base HighlighterModel with one required ModelUnityProfilerSampleInfo, so a
 * highlighted text range carries a profiler sample with it. The constructor forwards every
 * highlighter field to the base class and only checks and stores the sample itself. Equality and
 * hashing combine the sample with all inherited fields. The serializer writes the inherited fields
 * first and the sample last, delegating it to ModelUnityProfilerSampleInfo.Write.
 * HighlighterProperties and the optional TextAttributesKeyModel go through interning keyed by
 * "Protocol".
 */
using System;
using JetBrains.Annotations;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Util;

namespace JetBrains.Rider.Model.Unity.FrontendBackend {
	// Generated implementation of ProfilerHighlighterModel
	public sealed class ProfilerHighlighterModel : HighlighterModel {
		[NotNull]
		public ModelUnityProfilerSampleInfo SampleInformation { get; }
		
		public ProfilerHighlighterModel([NotNull] ModelUnityProfilerSampleInfo sampleInformation, int layer, bool isExactRange, [NotNull] AbstractDocumentVersion documentVersion, bool isGreedyToLeft, bool isGreedyToRight, bool isThinErrorStripeMark, [CanBeNull] string textToHighlight, [CanBeNull] HighlighterRegistration.TextAttributesKeyModel textAttributesKey, long id, [NotNull] HighlighterRegistration.HighlighterProperties properties, int start, int end) : base(layer, isExactRange, documentVersion, isGreedyToLeft, isGreedyToRight, isThinErrorStripeMark, textToHighlight, textAttributesKey, id, properties, start, end) {
			// The base constructor runs before this check, so a null sample is rejected only after
			// the base fields are already set.
			if (sampleInformation == null) throw new ArgumentNullException("sampleInformation");
			SampleInformation = sampleInformation;
		}
		
		
		public override bool Equals(object obj) {
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// Comparing runtime types keeps a plain HighlighterModel, or any other subclass, from
			// equalling this one even when every shared field matches.
			return obj.GetType() == GetType() && Equals((ProfilerHighlighterModel) obj);
		}
		
		public bool Equals(ProfilerHighlighterModel other) {
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// The sample is compared first, by its own value equality, and then each inherited
			// field. The nullable TextToHighlight and TextAttributesKey go through the static
			// Equals, so two nulls match.
			return 
				Equals(SampleInformation, other.SampleInformation) && 
				Layer == other.Layer && 
				IsExactRange == other.IsExactRange && 
				Equals(DocumentVersion, other.DocumentVersion) && 
				IsGreedyToLeft == other.IsGreedyToLeft && 
				IsGreedyToRight == other.IsGreedyToRight && 
				IsThinErrorStripeMark == other.IsThinErrorStripeMark && 
				Equals(TextToHighlight, other.TextToHighlight) && 
				Equals(TextAttributesKey, other.TextAttributesKey) && 
				Id == other.Id && 
				Equals(Properties, other.Properties) && 
				Start == other.Start && 
				End == other.End;
		}
		
		public override int GetHashCode() {
			unchecked {
				var hash = 0;
				hash = hash * 31 + SampleInformation.GetHashCode();
				hash = hash * 31 + Layer.GetHashCode();
				hash = hash * 31 + IsExactRange.GetHashCode();
				hash = hash * 31 + DocumentVersion.GetHashCode();
				hash = hash * 31 + IsGreedyToLeft.GetHashCode();
				hash = hash * 31 + IsGreedyToRight.GetHashCode();
				hash = hash * 31 + IsThinErrorStripeMark.GetHashCode();
				// Only the two nullable fields get a 0 fallback; the other fields are hashed
				// directly.
				hash = hash * 31 + (TextToHighlight != null ? TextToHighlight.GetHashCode() : 0);
				hash = hash * 31 + (TextAttributesKey != null ? TextAttributesKey.GetHashCode() : 0);
				hash = hash * 31 + Id.GetHashCode();
				hash = hash * 31 + Properties.GetHashCode();
				hash = hash * 31 + Start.GetHashCode();
				hash = hash * 31 + End.GetHashCode();
				return hash;
			}
		}
		
		/// <summary>
		/// Renders the sample first and then the inherited fields. This follows the Equals order,
		/// not the wire order, where the sample comes last.
		/// </summary>
		public void Print(PrettyPrinter printer) {
			printer.Println("ProfilerHighlighterModel (");
			using (printer.IndentCookie()) {
				printer.Print("sampleInformation = "); SampleInformation.PrintEx(printer); printer.Println();
				printer.Print("layer = "); Layer.PrintEx(printer); printer.Println();
				printer.Print("isExactRange = "); IsExactRange.PrintEx(printer); printer.Println();
				printer.Print("documentVersion = "); DocumentVersion.PrintEx(printer); printer.Println();
				printer.Print("isGreedyToLeft = "); IsGreedyToLeft.PrintEx(printer); printer.Println();
				printer.Print("isGreedyToRight = "); IsGreedyToRight.PrintEx(printer); printer.Println();
				printer.Print("isThinErrorStripeMark = "); IsThinErrorStripeMark.PrintEx(printer); printer.Println();
				printer.Print("textToHighlight = "); TextToHighlight.PrintEx(printer); printer.Println();
				printer.Print("textAttributesKey = "); TextAttributesKey.PrintEx(printer); printer.Println();
				printer.Print("id = "); Id.PrintEx(printer); printer.Println();
				printer.Print("properties = "); Properties.PrintEx(printer); printer.Println();
				printer.Print("start = "); Start.PrintEx(printer); printer.Println();
				printer.Print("end = "); End.PrintEx(printer); printer.Println();
			}
			printer.Print(")");
		}
		public override string ToString() {
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}

		
		
		
		#region Serializer
		
		/// <summary>
		/// The wire order puts the inherited highlighter fields first and the sample last, unlike
		/// the constructor's argument order. The reader and the writer must both follow this
		/// sequence field for field.
		/// </summary>
		public static CtxReadDelegate<ProfilerHighlighterModel> Read = (ctx, reader) => {
			var layer = reader.ReadInt();
			var isExactRange = reader.ReadBool();
			var documentVersion = AbstractDocumentVersion.Read(ctx, reader);
			var isGreedyToLeft = reader.ReadBool();
			var isGreedyToRight = reader.ReadBool();
			var isThinErrorStripeMark = reader.ReadBool();
			var textToHighlight = ReadStringNullable.Invoke(ctx, reader);
			// TextAttributesKeyModel is interned in the "Protocol" table and may also be null, so
			// the nullable wrapper sits outside the interning wrapper.
			var textAttributesKey = ReadTextAttributesKeyModelInternedNullable.Invoke(ctx, reader);
			var id = reader.ReadLong();
			// Properties are interned under the same "Protocol" key but are required, so they skip
			// the nullable wrapper. The key must match the one WriteInterned uses.
			var properties = ctx.ReadInterned(reader, "Protocol", HighlighterRegistration.HighlighterProperties.Read);
			var start = reader.ReadInt();
			var end = reader.ReadInt();
			// The sample is read last because Write emits it after End.
			var sampleInformation = ModelUnityProfilerSampleInfo.Read(ctx, reader);
			return new ProfilerHighlighterModel(sampleInformation, layer, isExactRange, documentVersion, isGreedyToLeft, isGreedyToRight, isThinErrorStripeMark, textToHighlight, textAttributesKey, id, properties, start, end);
		};
		public static CtxReadDelegate<string> ReadStringNullable = SerializersEx.NullableClass(Serializers.ReadString);
		/// <summary>
		/// The order of composition matters: the nullable check is applied first, and only a
		/// present key passes on to the interned reader.
		/// </summary>
		public static CtxReadDelegate<HighlighterRegistration.TextAttributesKeyModel> ReadTextAttributesKeyModelInternedNullable = SerializersEx.NullableClass(SerializersEx.Interned(HighlighterRegistration.TextAttributesKeyModel.Read, "Protocol"));
		public static CtxReadDelegate<HighlighterRegistration.HighlighterProperties> ReadHighlighterPropertiesInternedAtProtocol = SerializersEx.Interned(HighlighterRegistration.HighlighterProperties.Read, "Protocol");
		
		public static CtxWriteDelegate<ProfilerHighlighterModel> Write = (ctx, writer, value) => {
			writer.Write(value.Layer);
			writer.Write(value.IsExactRange);
			AbstractDocumentVersion.Write(ctx, writer, value.DocumentVersion);
			writer.Write(value.IsGreedyToLeft);
			writer.Write(value.IsGreedyToRight);
			writer.Write(value.IsThinErrorStripeMark);
			WriteStringNullable.Invoke(ctx, writer, value.TextToHighlight);
			WriteTextAttributesKeyModelInternedNullable.Invoke(ctx, writer, value.TextAttributesKey);
			writer.Write(value.Id);
			// Must use the same "Protocol" key and HighlighterProperties serializer pair as
			// ctx.ReadInterned in Read, or the two sides stop agreeing.
			ctx.WriteInterned(writer, value.Properties, "Protocol", HighlighterRegistration.HighlighterProperties.Write);
			writer.Write(value.Start);
			writer.Write(value.End);
			ModelUnityProfilerSampleInfo.Write(ctx, writer, value.SampleInformation);
		};
		public static CtxWriteDelegate<string> WriteStringNullable = SerializersEx.NullableClass(Serializers.WriteString);
		/// <summary>
		/// Mirrors ReadTextAttributesKeyModelInternedNullable, with the same wrapper nesting and
		/// the same "Protocol" key.
		/// </summary>
		public static CtxWriteDelegate<HighlighterRegistration.TextAttributesKeyModel> WriteTextAttributesKeyModelInternedNullable = SerializersEx.NullableClass(SerializersEx.Interned(HighlighterRegistration.TextAttributesKeyModel.Write, "Protocol"));
		public static CtxWriteDelegate<HighlighterRegistration.HighlighterProperties> WriteHighlighterPropertiesInternedAtProtocol = SerializersEx.Interned(HighlighterRegistration.HighlighterProperties.Write, "Protocol");
		#endregion
	}
}
