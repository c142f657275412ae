/*
 * An immutable pairing of a document index with its array of positions, with a readable text form.
 */
namespace DPA.Core.Model.Session;

public readonly record struct JoinedSequencePoint(int DocumentIndex, DocumentPosition[] DocumentPositions)
{
    public string DocumentPositionsToString()
    {
        // Positions are joined with commas, and a null array prints as "null" instead of throwing.
        return DocumentPositions != null ? string.Join(",", DocumentPositions) : "null";
    }

    public override string ToString() =>
        $"{nameof(DocumentIndex)}: {DocumentIndex}, {nameof(DocumentPositions)}: {DocumentPositionsToString()}";
}
