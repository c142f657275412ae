/*
 * Describes a highlighter for virtual formatting. It adds three integer offsets to the fields of
 * HighlighterModel, is immutable once built, and has value equality over all fifteen fields. The
 * Read and Write delegates must keep the same field order, since the stream carries no field
 * names. Print and ToString render every field for diagnostics.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Util;

namespace JetBrains.Rider.Model {
	/// <summary>
	/// Sealed, so the exact-type check in Equals only has to deal with the base type.
	/// </summary>
	public sealed class VirtualFormattingHighlighterModel : HighlighterModel {
		public int ParentStartOffset { get; }
		public int RelativeSpaces { get; }
		public int StartOffset { get; }
		
		/// <summary>
		/// The first three parameters belong to this class, and all the others are passed unchanged
		/// to the HighlighterModel constructor.
		/// </summary>
		public VirtualFormattingHighlighterModel(int parentStartOffset, int relativeSpaces, int startOffset, int layer, bool isExactRange, [NotNull] AbstractDocumentVersion documentVersion, bool isGreedyToLeft, bool isGreedyToRight, bool isThinErrorStripeMark, [CanBeNull] string textToHighlight, [CanBeNull] HighlighterRegistration.TextAttributesKeyModel textAttributesKey, long id, [NotNull] HighlighterRegistration.HighlighterProperties properties, int start, int end) : base(layer, isExactRange, documentVersion, isGreedyToLeft, isGreedyToRight, isThinErrorStripeMark, textToHighlight, textAttributesKey, id, properties, start, end) {
			ParentStartOffset = parentStartOffset;
			RelativeSpaces = relativeSpaces;
			StartOffset = startOffset;
		}
		
		
		/// <summary>
		/// Requires the exact same runtime type, so a plain HighlighterModel never equals an
		/// instance of this class even when their shared fields match.
		/// </summary>
		public override bool Equals(object obj) {
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			return obj.GetType() == GetType() && Equals((VirtualFormattingHighlighterModel) obj);
		}
		
		/// <summary>
		/// Compares every field of this class and the base. Reference-typed fields go through
		/// static object.Equals, so two nulls count as equal.
		/// </summary>
		public bool Equals(VirtualFormattingHighlighterModel other) {
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			return 
				ParentStartOffset == other.ParentStartOffset && 
				RelativeSpaces == other.RelativeSpaces && 
				StartOffset == other.StartOffset && 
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
		
		/// <summary>
		/// Folds each field into the hash with multiplier 31, letting overflow wrap. With the first
		/// three fields at 1, 2 and 3, the hash after them is ((0*31+1)*31+2)*31+3 = 1026.
		/// DocumentVersion and Properties are hashed without a null check, while the two nullable
		/// fields contribute 0 when null.
		/// </summary>
		public override int GetHashCode() {
			unchecked {
				var hash = 0;
				hash = hash * 31 + ParentStartOffset.GetHashCode();
				hash = hash * 31 + RelativeSpaces.GetHashCode();
				hash = hash * 31 + StartOffset.GetHashCode();
				hash = hash * 31 + Layer.GetHashCode();
				hash = hash * 31 + IsExactRange.GetHashCode();
				hash = hash * 31 + DocumentVersion.GetHashCode();
				hash = hash * 31 + IsGreedyToLeft.GetHashCode();
				hash = hash * 31 + IsGreedyToRight.GetHashCode();
				hash = hash * 31 + IsThinErrorStripeMark.GetHashCode();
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
		/// Prints one "name = value" line per field inside an indented block. The names use lower
		/// camel case, as on the wire.
		/// </summary>
		public void Print(PrettyPrinter printer) {
			printer.Println("VirtualFormattingHighlighterModel (");
			using (printer.IndentCookie()) {
				printer.Print("parentStartOffset = "); ParentStartOffset.PrintEx(printer); printer.Println();
				printer.Print("relativeSpaces = "); RelativeSpaces.PrintEx(printer); printer.Println();
				printer.Print("startOffset = "); StartOffset.PrintEx(printer); printer.Println();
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
		/// <summary>
		/// The single-line printer puts the same multi-line Print output onto one line.
		/// </summary>
		public override string ToString() {
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}

		
		
		
		#region Serializer
		
		/// <summary>
		/// Reads the base fields first and this class's three offsets last, which is not the
		/// constructor's parameter order. This sequence must match Write exactly, or every later
		/// value is misread.
		/// </summary>
		public static CtxReadDelegate<VirtualFormattingHighlighterModel> Read = (ctx, reader) => {
			var layer = reader.ReadInt();
			var isExactRange = reader.ReadBool();
			var documentVersion = AbstractDocumentVersion.Read(ctx, reader);
			var isGreedyToLeft = reader.ReadBool();
			var isGreedyToRight = reader.ReadBool();
			var isThinErrorStripeMark = reader.ReadBool();
			// The string is wrapped as nullable, so a null TextToHighlight survives the round
			// trip.
			var textToHighlight = ReadStringNullable.Invoke(ctx, reader);
			// The key is both nullable and interned under the "Protocol" root, so a repeated key
			// can travel as a reference instead of in full.
			var textAttributesKey = ReadTextAttributesKeyModelInternedNullable.Invoke(ctx, reader);
			var id = reader.ReadLong();
			// Properties are interned but not wrapped as nullable, which matches their NotNull
			// constructor parameter.
			var properties = ctx.ReadInterned(reader, "Protocol", HighlighterRegistration.HighlighterProperties.Read);
			var start = reader.ReadInt();
			var end = reader.ReadInt();
			var parentStartOffset = reader.ReadInt();
			var relativeSpaces = reader.ReadInt();
			var startOffset = reader.ReadInt();
			return new VirtualFormattingHighlighterModel(parentStartOffset, relativeSpaces, startOffset, layer, isExactRange, documentVersion, isGreedyToLeft, isGreedyToRight, isThinErrorStripeMark, textToHighlight, textAttributesKey, id, properties, start, end);
		};
		public static CtxReadDelegate<string> ReadStringNullable = SerializersEx.NullableClass(Serializers.ReadString);
		public static CtxReadDelegate<HighlighterRegistration.TextAttributesKeyModel> ReadTextAttributesKeyModelInternedNullable = SerializersEx.NullableClass(SerializersEx.Interned(HighlighterRegistration.TextAttributesKeyModel.Read, "Protocol"));
		public static CtxReadDelegate<HighlighterRegistration.HighlighterProperties> ReadHighlighterPropertiesInternedAtProtocol = SerializersEx.Interned(HighlighterRegistration.HighlighterProperties.Read, "Protocol");
		
		/// <summary>
		/// Writes fields in the same order that Read consumes them: base fields first, then
		/// ParentStartOffset, RelativeSpaces and StartOffset.
		/// </summary>
		public static CtxWriteDelegate<VirtualFormattingHighlighterModel> Write = (ctx, writer, value) => {
			writer.Write(value.Layer);
			writer.Write(value.IsExactRange);
			AbstractDocumentVersion.Write(ctx, writer, value.DocumentVersion);
			writer.Write(value.IsGreedyToLeft);
			writer.Write(value.IsGreedyToRight);
			writer.Write(value.IsThinErrorStripeMark);
			WriteStringNullable.Invoke(ctx, writer, value.TextToHighlight);
			WriteTextAttributesKeyModelInternedNullable.Invoke(ctx, writer, value.TextAttributesKey);
			writer.Write(value.Id);
			// Uses the same "Protocol" intern root as Read, and reader and writer must agree on
			// it.
			ctx.WriteInterned(writer, value.Properties, "Protocol", HighlighterRegistration.HighlighterProperties.Write);
			writer.Write(value.Start);
			writer.Write(value.End);
			writer.Write(value.ParentStartOffset);
			writer.Write(value.RelativeSpaces);
			writer.Write(value.StartOffset);
		};
		public static CtxWriteDelegate<string> WriteStringNullable = SerializersEx.NullableClass(Serializers.WriteString);
		public static CtxWriteDelegate<HighlighterRegistration.TextAttributesKeyModel> WriteTextAttributesKeyModelInternedNullable = SerializersEx.NullableClass(SerializersEx.Interned(HighlighterRegistration.TextAttributesKeyModel.Write, "Protocol"));
		public static CtxWriteDelegate<HighlighterRegistration.HighlighterProperties> WriteHighlighterPropertiesInternedAtProtocol = SerializersEx.Interned(HighlighterRegistration.HighlighterProperties.Write, "Protocol");
		#endregion
	}
}
