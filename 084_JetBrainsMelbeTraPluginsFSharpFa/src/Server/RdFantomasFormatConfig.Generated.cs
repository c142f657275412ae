/*
 * Holds one immutable set of formatting options (twelve integer limits, twenty-four boolean
 * switches and two strings) and carries it over an Rd protocol connection. The constructor alone
 * assigns the values and refuses null for the two strings, so every later member can rely on them
 * being present. Read decodes the fields in a fixed order and hands them to the constructor, while
 * Write encodes them in the same order, so the two delegates must stay in lockstep. Equals and
 * GetHashCode treat two instances with equal field values as the same, and Print and ToString
 * render every field as a name and value pair.
 */
using JetBrains.Rd.Base;

namespace JetBrains.MelbeTra.Plugins.FSharp.Fantomas.Server {
  /// <summary>
  /// Sealed, with private setters that only the constructor uses, so an instance keeps its values
  /// for its whole life and can be shared or used as a dictionary key. Adding or removing an option
  /// means changing the properties, the constructor, Deconstruct, both Equals overloads,
  /// GetHashCode, Print, Read and Write together, because each lists every field by hand.
  /// </summary>
  public sealed class RdFantomasFormatConfig : JetBrains.Rd.Base.IPrintable, System.IEquatable<RdFantomasFormatConfig>   {
    /// <summary>
    /// IndentSize and MaxLineLength are stored exactly as passed; no member here checks their
    /// range, so zero or negative values are kept and sent as they are.
    /// </summary>
    public int IndentSize {get; private set;}
    public int MaxLineLength {get; private set;}
    /// <summary>
    /// The boolean switches from here to IndentOnTryWith and SpaceAroundDelimiter are plain flags;
    /// each travels as one ReadBool or Write(bool) call on the wire.
    /// </summary>
    public bool SpaceBeforeParameter {get; private set;}
    public bool SpaceBeforeLowercaseInvocation {get; private set;}
    public bool SpaceBeforeUppercaseInvocation {get; private set;}
    public bool SpaceBeforeClassConstructor {get; private set;}
    public bool SpaceBeforeMember {get; private set;}
    public bool SpaceBeforeColon {get; private set;}
    public bool SpaceAfterComma {get; private set;}
    public bool SpaceBeforeSemicolon {get; private set;}
    public bool SpaceAfterSemicolon {get; private set;}
    public bool IndentOnTryWith {get; private set;}
    public bool SpaceAroundDelimiter {get; private set;}
    /// <summary>
    /// This block of six integer limits is stored without clamping. Equality and hashing compare
    /// them exactly, so, for example, a limit of 40 and one of 41 make two distinct configurations.
    /// </summary>
    public int MaxIfThenElseShortWidth {get; private set;}
    public int MaxInfixOperatorExpression {get; private set;}
    public int MaxRecordWidth {get; private set;}
    public int MaxArrayOrListWidth {get; private set;}
    public int MaxValueBindingWidth {get; private set;}
    public int MaxFunctionBindingWidth {get; private set;}
    public bool MultilineBlockBracketsOnSameColumn {get; private set;}
    public bool NewlineBetweenTypeDefinitionAndMembers {get; private set;}
    public bool KeepIfThenInSameLine {get; private set;}
    /// <summary>
    /// MaxElmishWidth sits between boolean fields in the wire order, so its position in Read and
    /// Write must match this declaration order and not be grouped with the other integers.
    /// </summary>
    public int MaxElmishWidth {get; private set;}
    public bool SingleArgumentWebMode {get; private set;}
    public bool AlignFunctionSignatureToIndentation {get; private set;}
    public bool AlternativeLongMemberDefinitions {get; private set;}
    public bool SemicolonAtEndOfLine {get; private set;}
    public bool MultiLineLambdaClosingNewline {get; private set;}
    /// <summary>
    /// These three count and width limits are read and written as integers in this order, straight
    /// after MultiLineLambdaClosingNewline.
    /// </summary>
    public int MaxRecordNumberOfItems {get; private set;}
    public int MaxArrayOrListNumberOfItems {get; private set;}
    public int MaxDotGetExpressionWidth {get; private set;}
    public bool DisableElmishSyntax {get; private set;}
    public bool KeepIndentInBranch {get; private set;}
    public bool BlankLinesAroundNestedMultilineExpressions {get; private set;}
    public bool BarBeforeDiscriminatedUnionDeclaration {get; private set;}
    public bool StrictMode {get; private set;}
    /// <summary>
    /// Never null after construction, because the constructor throws ArgumentNullException first;
    /// GetHashCode and Print call members on it without a null check. An empty string is accepted.
    /// </summary>
    public string RecordMultilineFormatter {get; private set;}
    public string ArrayOrListMultilineFormatter {get; private set;}
    /// <summary>
    /// Parameter order matches the argument order used in Read and the write order in Write, so the
    /// wire layout, the constructor and Deconstruct all share one sequence of 38 values.
    /// </summary>
    public RdFantomasFormatConfig (
      int indentSize
    , int maxLineLength
    , bool spaceBeforeParameter
    , bool spaceBeforeLowercaseInvocation
    , bool spaceBeforeUppercaseInvocation
    , bool spaceBeforeClassConstructor
    , bool spaceBeforeMember
    , bool spaceBeforeColon
    , bool spaceAfterComma
    , bool spaceBeforeSemicolon
    , bool spaceAfterSemicolon
    , bool indentOnTryWith
    , bool spaceAroundDelimiter
    , int maxIfThenElseShortWidth
    , int maxInfixOperatorExpression
    , int maxRecordWidth
    , int maxArrayOrListWidth
    , int maxValueBindingWidth
    , int maxFunctionBindingWidth
    , bool multilineBlockBracketsOnSameColumn
    , bool newlineBetweenTypeDefinitionAndMembers
    , bool keepIfThenInSameLine
    , int maxElmishWidth
    , bool singleArgumentWebMode
    , bool alignFunctionSignatureToIndentation
    , bool alternativeLongMemberDefinitions
    , bool semicolonAtEndOfLine
    , bool multiLineLambdaClosingNewline
    , int maxRecordNumberOfItems
    , int maxArrayOrListNumberOfItems
    , int maxDotGetExpressionWidth
    , bool disableElmishSyntax
    , bool keepIndentInBranch
    , bool blankLinesAroundNestedMultilineExpressions
    , bool barBeforeDiscriminatedUnionDeclaration
    , bool strictMode
    , string recordMultilineFormatter
    , string arrayOrListMultilineFormatter
    )
    {
      // Both null checks run before any property is set, so a rejected call never yields a
      // half-filled object; the exception carries the parameter name. Integers and booleans need
      // no check because they cannot be null.
      if (recordMultilineFormatter == null) throw new System.ArgumentNullException("recordMultilineFormatter");
      if (arrayOrListMultilineFormatter == null) throw new System.ArgumentNullException("arrayOrListMultilineFormatter");
      // Every value is copied with no validation or normalisation, so what the caller or the wire
      // supplies is exactly what Equals, GetHashCode and Write later see.
      IndentSize = indentSize;
      MaxLineLength = maxLineLength;
      SpaceBeforeParameter = spaceBeforeParameter;
      SpaceBeforeLowercaseInvocation = spaceBeforeLowercaseInvocation;
      SpaceBeforeUppercaseInvocation = spaceBeforeUppercaseInvocation;
      SpaceBeforeClassConstructor = spaceBeforeClassConstructor;
      SpaceBeforeMember = spaceBeforeMember;
      SpaceBeforeColon = spaceBeforeColon;
      SpaceAfterComma = spaceAfterComma;
      SpaceBeforeSemicolon = spaceBeforeSemicolon;
      SpaceAfterSemicolon = spaceAfterSemicolon;
      IndentOnTryWith = indentOnTryWith;
      SpaceAroundDelimiter = spaceAroundDelimiter;
      MaxIfThenElseShortWidth = maxIfThenElseShortWidth;
      MaxInfixOperatorExpression = maxInfixOperatorExpression;
      MaxRecordWidth = maxRecordWidth;
      MaxArrayOrListWidth = maxArrayOrListWidth;
      MaxValueBindingWidth = maxValueBindingWidth;
      MaxFunctionBindingWidth = maxFunctionBindingWidth;
      MultilineBlockBracketsOnSameColumn = multilineBlockBracketsOnSameColumn;
      NewlineBetweenTypeDefinitionAndMembers = newlineBetweenTypeDefinitionAndMembers;
      KeepIfThenInSameLine = keepIfThenInSameLine;
      MaxElmishWidth = maxElmishWidth;
      SingleArgumentWebMode = singleArgumentWebMode;
      AlignFunctionSignatureToIndentation = alignFunctionSignatureToIndentation;
      AlternativeLongMemberDefinitions = alternativeLongMemberDefinitions;
      SemicolonAtEndOfLine = semicolonAtEndOfLine;
      MultiLineLambdaClosingNewline = multiLineLambdaClosingNewline;
      MaxRecordNumberOfItems = maxRecordNumberOfItems;
      MaxArrayOrListNumberOfItems = maxArrayOrListNumberOfItems;
      MaxDotGetExpressionWidth = maxDotGetExpressionWidth;
      DisableElmishSyntax = disableElmishSyntax;
      KeepIndentInBranch = keepIndentInBranch;
      BlankLinesAroundNestedMultilineExpressions = blankLinesAroundNestedMultilineExpressions;
      BarBeforeDiscriminatedUnionDeclaration = barBeforeDiscriminatedUnionDeclaration;
      StrictMode = strictMode;
      RecordMultilineFormatter = recordMultilineFormatter;
      ArrayOrListMultilineFormatter = arrayOrListMultilineFormatter;
    }
    /// <summary>
    /// Supports positional deconstruction such as var (indent, width, ...) = config; the caller has
    /// to supply all 38 targets, using discards for unwanted ones, in constructor order.
    /// </summary>
    public void Deconstruct(
      out int indentSize
    , out int maxLineLength
    , out bool spaceBeforeParameter
    , out bool spaceBeforeLowercaseInvocation
    , out bool spaceBeforeUppercaseInvocation
    , out bool spaceBeforeClassConstructor
    , out bool spaceBeforeMember
    , out bool spaceBeforeColon
    , out bool spaceAfterComma
    , out bool spaceBeforeSemicolon
    , out bool spaceAfterSemicolon
    , out bool indentOnTryWith
    , out bool spaceAroundDelimiter
    , out int maxIfThenElseShortWidth
    , out int maxInfixOperatorExpression
    , out int maxRecordWidth
    , out int maxArrayOrListWidth
    , out int maxValueBindingWidth
    , out int maxFunctionBindingWidth
    , out bool multilineBlockBracketsOnSameColumn
    , out bool newlineBetweenTypeDefinitionAndMembers
    , out bool keepIfThenInSameLine
    , out int maxElmishWidth
    , out bool singleArgumentWebMode
    , out bool alignFunctionSignatureToIndentation
    , out bool alternativeLongMemberDefinitions
    , out bool semicolonAtEndOfLine
    , out bool multiLineLambdaClosingNewline
    , out int maxRecordNumberOfItems
    , out int maxArrayOrListNumberOfItems
    , out int maxDotGetExpressionWidth
    , out bool disableElmishSyntax
    , out bool keepIndentInBranch
    , out bool blankLinesAroundNestedMultilineExpressions
    , out bool barBeforeDiscriminatedUnionDeclaration
    , out bool strictMode
    , out string recordMultilineFormatter
    , out string arrayOrListMultilineFormatter
    )
    {
      // Each out parameter takes the current property value; the two strings are handed back as
      // the same non-null references the constructor stored.
      indentSize = this.IndentSize;
      maxLineLength = this.MaxLineLength;
      spaceBeforeParameter = this.SpaceBeforeParameter;
      spaceBeforeLowercaseInvocation = this.SpaceBeforeLowercaseInvocation;
      spaceBeforeUppercaseInvocation = this.SpaceBeforeUppercaseInvocation;
      spaceBeforeClassConstructor = this.SpaceBeforeClassConstructor;
      spaceBeforeMember = this.SpaceBeforeMember;
      spaceBeforeColon = this.SpaceBeforeColon;
      spaceAfterComma = this.SpaceAfterComma;
      spaceBeforeSemicolon = this.SpaceBeforeSemicolon;
      spaceAfterSemicolon = this.SpaceAfterSemicolon;
      indentOnTryWith = this.IndentOnTryWith;
      spaceAroundDelimiter = this.SpaceAroundDelimiter;
      maxIfThenElseShortWidth = this.MaxIfThenElseShortWidth;
      maxInfixOperatorExpression = this.MaxInfixOperatorExpression;
      maxRecordWidth = this.MaxRecordWidth;
      maxArrayOrListWidth = this.MaxArrayOrListWidth;
      maxValueBindingWidth = this.MaxValueBindingWidth;
      maxFunctionBindingWidth = this.MaxFunctionBindingWidth;
      multilineBlockBracketsOnSameColumn = this.MultilineBlockBracketsOnSameColumn;
      newlineBetweenTypeDefinitionAndMembers = this.NewlineBetweenTypeDefinitionAndMembers;
      keepIfThenInSameLine = this.KeepIfThenInSameLine;
      maxElmishWidth = this.MaxElmishWidth;
      singleArgumentWebMode = this.SingleArgumentWebMode;
      alignFunctionSignatureToIndentation = this.AlignFunctionSignatureToIndentation;
      alternativeLongMemberDefinitions = this.AlternativeLongMemberDefinitions;
      semicolonAtEndOfLine = this.SemicolonAtEndOfLine;
      multiLineLambdaClosingNewline = this.MultiLineLambdaClosingNewline;
      maxRecordNumberOfItems = this.MaxRecordNumberOfItems;
      maxArrayOrListNumberOfItems = this.MaxArrayOrListNumberOfItems;
      maxDotGetExpressionWidth = this.MaxDotGetExpressionWidth;
      disableElmishSyntax = this.DisableElmishSyntax;
      keepIndentInBranch = this.KeepIndentInBranch;
      blankLinesAroundNestedMultilineExpressions = this.BlankLinesAroundNestedMultilineExpressions;
      barBeforeDiscriminatedUnionDeclaration = this.BarBeforeDiscriminatedUnionDeclaration;
      strictMode = this.StrictMode;
      recordMultilineFormatter = this.RecordMultilineFormatter;
      arrayOrListMultilineFormatter = this.ArrayOrListMultilineFormatter;
    }
    
    /// <summary>
    /// The order of checks matters: null gives false, the same reference gives true at once, and
    /// only an object of exactly this runtime type reaches the typed overload, so comparing with
    /// any other type returns false without a cast exception.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      // Because the class is sealed, the GetType comparison accepts only RdFantomasFormatConfig
      // instances before the cast.
      return obj.GetType() == GetType() && Equals((RdFantomasFormatConfig) obj);
    }
    
    /// <summary>
    /// Compares field by field with short-circuit &amp;&amp;, so the first differing field ends the
    /// comparison; two separately built instances with identical values are equal.
    /// </summary>
    public bool Equals(RdFantomasFormatConfig other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // String fields use C# ==, which compares characters ordinally and with case sensitivity,
      // not references, so two distinct string objects holding the same text still match.
      return IndentSize == other.IndentSize && MaxLineLength == other.MaxLineLength && SpaceBeforeParameter == other.SpaceBeforeParameter && SpaceBeforeLowercaseInvocation == other.SpaceBeforeLowercaseInvocation && SpaceBeforeUppercaseInvocation == other.SpaceBeforeUppercaseInvocation && SpaceBeforeClassConstructor == other.SpaceBeforeClassConstructor && SpaceBeforeMember == other.SpaceBeforeMember && SpaceBeforeColon == other.SpaceBeforeColon && SpaceAfterComma == other.SpaceAfterComma && SpaceBeforeSemicolon == other.SpaceBeforeSemicolon && SpaceAfterSemicolon == other.SpaceAfterSemicolon && IndentOnTryWith == other.IndentOnTryWith && SpaceAroundDelimiter == other.SpaceAroundDelimiter && MaxIfThenElseShortWidth == other.MaxIfThenElseShortWidth && MaxInfixOperatorExpression == other.MaxInfixOperatorExpression && MaxRecordWidth == other.MaxRecordWidth && MaxArrayOrListWidth == other.MaxArrayOrListWidth && MaxValueBindingWidth == other.MaxValueBindingWidth && MaxFunctionBindingWidth == other.MaxFunctionBindingWidth && MultilineBlockBracketsOnSameColumn == other.MultilineBlockBracketsOnSameColumn && NewlineBetweenTypeDefinitionAndMembers == other.NewlineBetweenTypeDefinitionAndMembers && KeepIfThenInSameLine == other.KeepIfThenInSameLine && MaxElmishWidth == other.MaxElmishWidth && SingleArgumentWebMode == other.SingleArgumentWebMode && AlignFunctionSignatureToIndentation == other.AlignFunctionSignatureToIndentation && AlternativeLongMemberDefinitions == other.AlternativeLongMemberDefinitions && SemicolonAtEndOfLine == other.SemicolonAtEndOfLine && MultiLineLambdaClosingNewline == other.MultiLineLambdaClosingNewline && MaxRecordNumberOfItems == other.MaxRecordNumberOfItems && MaxArrayOrListNumberOfItems == other.MaxArrayOrListNumberOfItems && MaxDotGetExpressionWidth == other.MaxDotGetExpressionWidth && DisableElmishSyntax == other.DisableElmishSyntax && KeepIndentInBranch == other.KeepIndentInBranch && BlankLinesAroundNestedMultilineExpressions == other.BlankLinesAroundNestedMultilineExpressions && BarBeforeDiscriminatedUnionDeclaration == other.BarBeforeDiscriminatedUnionDeclaration && StrictMode == other.StrictMode && RecordMultilineFormatter == other.RecordMultilineFormatter && ArrayOrListMultilineFormatter == other.ArrayOrListMultilineFormatter;
    }
    
    /// <summary>
    /// Combines all 38 field hashes in declaration order by multiplying the running value by 31 and
    /// adding the next hash, so equal instances always produce equal hashes, as the typed Equals
    /// requires.
    /// </summary>
    public override int GetHashCode()
    {
      // unchecked lets the repeated multiply and add wrap around on overflow instead of throwing,
      // even when the project enables checked arithmetic.
      unchecked
      {
        int hash = 0;
        // Worked example: int hashes are the value itself and bool hashes are 1 or 0, so
        // IndentSize 4, MaxLineLength 120 and SpaceBeforeParameter true give 4, then 4*31+120 =
        // 244, then 244*31+1 = 7565.
        hash = hash * 31 + IndentSize.GetHashCode();
        hash = hash * 31 + MaxLineLength.GetHashCode();
        hash = hash * 31 + SpaceBeforeParameter.GetHashCode();
        hash = hash * 31 + SpaceBeforeLowercaseInvocation.GetHashCode();
        hash = hash * 31 + SpaceBeforeUppercaseInvocation.GetHashCode();
        hash = hash * 31 + SpaceBeforeClassConstructor.GetHashCode();
        hash = hash * 31 + SpaceBeforeMember.GetHashCode();
        hash = hash * 31 + SpaceBeforeColon.GetHashCode();
        hash = hash * 31 + SpaceAfterComma.GetHashCode();
        hash = hash * 31 + SpaceBeforeSemicolon.GetHashCode();
        hash = hash * 31 + SpaceAfterSemicolon.GetHashCode();
        hash = hash * 31 + IndentOnTryWith.GetHashCode();
        hash = hash * 31 + SpaceAroundDelimiter.GetHashCode();
        hash = hash * 31 + MaxIfThenElseShortWidth.GetHashCode();
        hash = hash * 31 + MaxInfixOperatorExpression.GetHashCode();
        hash = hash * 31 + MaxRecordWidth.GetHashCode();
        hash = hash * 31 + MaxArrayOrListWidth.GetHashCode();
        hash = hash * 31 + MaxValueBindingWidth.GetHashCode();
        hash = hash * 31 + MaxFunctionBindingWidth.GetHashCode();
        hash = hash * 31 + MultilineBlockBracketsOnSameColumn.GetHashCode();
        hash = hash * 31 + NewlineBetweenTypeDefinitionAndMembers.GetHashCode();
        hash = hash * 31 + KeepIfThenInSameLine.GetHashCode();
        hash = hash * 31 + MaxElmishWidth.GetHashCode();
        hash = hash * 31 + SingleArgumentWebMode.GetHashCode();
        hash = hash * 31 + AlignFunctionSignatureToIndentation.GetHashCode();
        hash = hash * 31 + AlternativeLongMemberDefinitions.GetHashCode();
        hash = hash * 31 + SemicolonAtEndOfLine.GetHashCode();
        hash = hash * 31 + MultiLineLambdaClosingNewline.GetHashCode();
        hash = hash * 31 + MaxRecordNumberOfItems.GetHashCode();
        hash = hash * 31 + MaxArrayOrListNumberOfItems.GetHashCode();
        hash = hash * 31 + MaxDotGetExpressionWidth.GetHashCode();
        hash = hash * 31 + DisableElmishSyntax.GetHashCode();
        hash = hash * 31 + KeepIndentInBranch.GetHashCode();
        hash = hash * 31 + BlankLinesAroundNestedMultilineExpressions.GetHashCode();
        hash = hash * 31 + BarBeforeDiscriminatedUnionDeclaration.GetHashCode();
        hash = hash * 31 + StrictMode.GetHashCode();
        // Safe to call without a null test because the constructor refuses null strings. String
        // hash codes are not guaranteed stable across processes in .NET, so the result should not
        // be stored or sent.
        hash = hash * 31 + RecordMultilineFormatter.GetHashCode();
        hash = hash * 31 + ArrayOrListMultilineFormatter.GetHashCode();
        // The result is only for in-process hashing such as dictionary keys; collisions are
        // possible, so Equals still decides equality.
        return hash;
      }
    }
    /// <summary>
    /// Writes a header line, then one indented line per field in declaration order, formatted as
    /// the camelCase parameter name, " = " and the value, and ends with a closing parenthesis.
    /// PrintEx comes from the JetBrains.Rd.Base import at the top of the file.
    /// </summary>
    public void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdFantomasFormatConfig (");
      // The indent cookie is disposed when the using block ends, so the indent level is restored
      // even if printing a field throws.
      using (printer.IndentCookie())
      {
        // Each field line uses Print for the label, PrintEx for the value, then Println to end the
        // line; keeping the labels in step with the parameter names lets the output be read
        // against the constructor.
        printer.Print("indentSize = "); IndentSize.PrintEx(printer); printer.Println();
        printer.Print("maxLineLength = "); MaxLineLength.PrintEx(printer); printer.Println();
        printer.Print("spaceBeforeParameter = "); SpaceBeforeParameter.PrintEx(printer); printer.Println();
        printer.Print("spaceBeforeLowercaseInvocation = "); SpaceBeforeLowercaseInvocation.PrintEx(printer); printer.Println();
        printer.Print("spaceBeforeUppercaseInvocation = "); SpaceBeforeUppercaseInvocation.PrintEx(printer); printer.Println();
        printer.Print("spaceBeforeClassConstructor = "); SpaceBeforeClassConstructor.PrintEx(printer); printer.Println();
        printer.Print("spaceBeforeMember = "); SpaceBeforeMember.PrintEx(printer); printer.Println();
        printer.Print("spaceBeforeColon = "); SpaceBeforeColon.PrintEx(printer); printer.Println();
        printer.Print("spaceAfterComma = "); SpaceAfterComma.PrintEx(printer); printer.Println();
        printer.Print("spaceBeforeSemicolon = "); SpaceBeforeSemicolon.PrintEx(printer); printer.Println();
        printer.Print("spaceAfterSemicolon = "); SpaceAfterSemicolon.PrintEx(printer); printer.Println();
        printer.Print("indentOnTryWith = "); IndentOnTryWith.PrintEx(printer); printer.Println();
        printer.Print("spaceAroundDelimiter = "); SpaceAroundDelimiter.PrintEx(printer); printer.Println();
        printer.Print("maxIfThenElseShortWidth = "); MaxIfThenElseShortWidth.PrintEx(printer); printer.Println();
        printer.Print("maxInfixOperatorExpression = "); MaxInfixOperatorExpression.PrintEx(printer); printer.Println();
        printer.Print("maxRecordWidth = "); MaxRecordWidth.PrintEx(printer); printer.Println();
        printer.Print("maxArrayOrListWidth = "); MaxArrayOrListWidth.PrintEx(printer); printer.Println();
        printer.Print("maxValueBindingWidth = "); MaxValueBindingWidth.PrintEx(printer); printer.Println();
        printer.Print("maxFunctionBindingWidth = "); MaxFunctionBindingWidth.PrintEx(printer); printer.Println();
        printer.Print("multilineBlockBracketsOnSameColumn = "); MultilineBlockBracketsOnSameColumn.PrintEx(printer); printer.Println();
        printer.Print("newlineBetweenTypeDefinitionAndMembers = "); NewlineBetweenTypeDefinitionAndMembers.PrintEx(printer); printer.Println();
        printer.Print("keepIfThenInSameLine = "); KeepIfThenInSameLine.PrintEx(printer); printer.Println();
        printer.Print("maxElmishWidth = "); MaxElmishWidth.PrintEx(printer); printer.Println();
        printer.Print("singleArgumentWebMode = "); SingleArgumentWebMode.PrintEx(printer); printer.Println();
        printer.Print("alignFunctionSignatureToIndentation = "); AlignFunctionSignatureToIndentation.PrintEx(printer); printer.Println();
        printer.Print("alternativeLongMemberDefinitions = "); AlternativeLongMemberDefinitions.PrintEx(printer); printer.Println();
        printer.Print("semicolonAtEndOfLine = "); SemicolonAtEndOfLine.PrintEx(printer); printer.Println();
        printer.Print("multiLineLambdaClosingNewline = "); MultiLineLambdaClosingNewline.PrintEx(printer); printer.Println();
        printer.Print("maxRecordNumberOfItems = "); MaxRecordNumberOfItems.PrintEx(printer); printer.Println();
        printer.Print("maxArrayOrListNumberOfItems = "); MaxArrayOrListNumberOfItems.PrintEx(printer); printer.Println();
        printer.Print("maxDotGetExpressionWidth = "); MaxDotGetExpressionWidth.PrintEx(printer); printer.Println();
        printer.Print("disableElmishSyntax = "); DisableElmishSyntax.PrintEx(printer); printer.Println();
        printer.Print("keepIndentInBranch = "); KeepIndentInBranch.PrintEx(printer); printer.Println();
        printer.Print("blankLinesAroundNestedMultilineExpressions = "); BlankLinesAroundNestedMultilineExpressions.PrintEx(printer); printer.Println();
        printer.Print("barBeforeDiscriminatedUnionDeclaration = "); BarBeforeDiscriminatedUnionDeclaration.PrintEx(printer); printer.Println();
        printer.Print("strictMode = "); StrictMode.PrintEx(printer); printer.Println();
        // The string values print through PrintEx as well; they cannot be null here because the
        // constructor refuses null.
        printer.Print("recordMultilineFormatter = "); RecordMultilineFormatter.PrintEx(printer); printer.Println();
        printer.Print("arrayOrListMultilineFormatter = "); ArrayOrListMultilineFormatter.PrintEx(printer); printer.Println();
      }
      // The closing parenthesis is printed without a newline, so whatever embeds this value
      // decides what follows it.
      printer.Print(")");
    }
    /// <summary>
    /// Builds its text by running the same Print routine into a SingleLinePrettyPrinter, so
    /// ToString and Print always show the same fields in the same order.
    /// </summary>
    public override string ToString()
    {
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    /// <summary>
    /// Static deserializer used by Rd to rebuild a value from a stream. The ctx argument is unused.
    /// The stream holds no field names or tags, so this read order is the whole schema: reading a
    /// bool where Write wrote an int would shift every later field out of place.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<RdFantomasFormatConfig> Read = (ctx, reader) =>
    {
      // The two leading integers are read first because Write emits IndentSize and MaxLineLength
      // first.
      int indentSize = reader.ReadInt();
      int maxLineLength = reader.ReadInt();
      bool spaceBeforeParameter = reader.ReadBool();
      bool spaceBeforeLowercaseInvocation = reader.ReadBool();
      bool spaceBeforeUppercaseInvocation = reader.ReadBool();
      bool spaceBeforeClassConstructor = reader.ReadBool();
      bool spaceBeforeMember = reader.ReadBool();
      bool spaceBeforeColon = reader.ReadBool();
      bool spaceAfterComma = reader.ReadBool();
      bool spaceBeforeSemicolon = reader.ReadBool();
      bool spaceAfterSemicolon = reader.ReadBool();
      bool indentOnTryWith = reader.ReadBool();
      bool spaceAroundDelimiter = reader.ReadBool();
      // Six integer limits in a row, matching Write; then three booleans, one integer
      // (MaxElmishWidth), and further booleans and integers, in the same alternating pattern as
      // the property declarations.
      int maxIfThenElseShortWidth = reader.ReadInt();
      int maxInfixOperatorExpression = reader.ReadInt();
      int maxRecordWidth = reader.ReadInt();
      int maxArrayOrListWidth = reader.ReadInt();
      int maxValueBindingWidth = reader.ReadInt();
      int maxFunctionBindingWidth = reader.ReadInt();
      bool multilineBlockBracketsOnSameColumn = reader.ReadBool();
      bool newlineBetweenTypeDefinitionAndMembers = reader.ReadBool();
      bool keepIfThenInSameLine = reader.ReadBool();
      int maxElmishWidth = reader.ReadInt();
      bool singleArgumentWebMode = reader.ReadBool();
      bool alignFunctionSignatureToIndentation = reader.ReadBool();
      bool alternativeLongMemberDefinitions = reader.ReadBool();
      bool semicolonAtEndOfLine = reader.ReadBool();
      bool multiLineLambdaClosingNewline = reader.ReadBool();
      int maxRecordNumberOfItems = reader.ReadInt();
      int maxArrayOrListNumberOfItems = reader.ReadInt();
      int maxDotGetExpressionWidth = reader.ReadInt();
      bool disableElmishSyntax = reader.ReadBool();
      bool keepIndentInBranch = reader.ReadBool();
      bool blankLinesAroundNestedMultilineExpressions = reader.ReadBool();
      bool barBeforeDiscriminatedUnionDeclaration = reader.ReadBool();
      bool strictMode = reader.ReadBool();
      // The two strings come last; if ReadString produced null, the constructor call below would
      // throw ArgumentNullException, so a bad stream fails here and does not yield an object with
      // a null option.
      string recordMultilineFormatter = reader.ReadString();
      string arrayOrListMultilineFormatter = reader.ReadString();
      // Going through the constructor instead of setting properties applies the same null checks
      // to data from the wire as to local callers.
      return new RdFantomasFormatConfig(indentSize, maxLineLength, spaceBeforeParameter, spaceBeforeLowercaseInvocation, spaceBeforeUppercaseInvocation, spaceBeforeClassConstructor, spaceBeforeMember, spaceBeforeColon, spaceAfterComma, spaceBeforeSemicolon, spaceAfterSemicolon, indentOnTryWith, spaceAroundDelimiter, maxIfThenElseShortWidth, maxInfixOperatorExpression, maxRecordWidth, maxArrayOrListWidth, maxValueBindingWidth, maxFunctionBindingWidth, multilineBlockBracketsOnSameColumn, newlineBetweenTypeDefinitionAndMembers, keepIfThenInSameLine, maxElmishWidth, singleArgumentWebMode, alignFunctionSignatureToIndentation, alternativeLongMemberDefinitions, semicolonAtEndOfLine, multiLineLambdaClosingNewline, maxRecordNumberOfItems, maxArrayOrListNumberOfItems, maxDotGetExpressionWidth, disableElmishSyntax, keepIndentInBranch, blankLinesAroundNestedMultilineExpressions, barBeforeDiscriminatedUnionDeclaration, strictMode, recordMultilineFormatter, arrayOrListMultilineFormatter);
    };
    /// <summary>
    /// Static serializer that mirrors Read field for field. The ctx argument is unused. Each Write
    /// call is picked by the property's static type (int, bool or string), so changing a property's
    /// type also changes its encoding and must be matched in Read.
    /// </summary>
    public static JetBrains.Rd.CtxWriteDelegate<RdFantomasFormatConfig> Write = (ctx, writer, value) =>
    {
      // Write order must equal Read order exactly; the first two integers here correspond to the
      // first two ReadInt calls.
      writer.Write(value.IndentSize);
      writer.Write(value.MaxLineLength);
      writer.Write(value.SpaceBeforeParameter);
      writer.Write(value.SpaceBeforeLowercaseInvocation);
      writer.Write(value.SpaceBeforeUppercaseInvocation);
      writer.Write(value.SpaceBeforeClassConstructor);
      writer.Write(value.SpaceBeforeMember);
      writer.Write(value.SpaceBeforeColon);
      writer.Write(value.SpaceAfterComma);
      writer.Write(value.SpaceBeforeSemicolon);
      writer.Write(value.SpaceAfterSemicolon);
      writer.Write(value.IndentOnTryWith);
      writer.Write(value.SpaceAroundDelimiter);
      writer.Write(value.MaxIfThenElseShortWidth);
      writer.Write(value.MaxInfixOperatorExpression);
      writer.Write(value.MaxRecordWidth);
      writer.Write(value.MaxArrayOrListWidth);
      writer.Write(value.MaxValueBindingWidth);
      writer.Write(value.MaxFunctionBindingWidth);
      // From here the three booleans, then MaxElmishWidth as an integer, follow the declaration
      // order; reordering these lines without changing Read would scramble values on the receiving
      // side.
      writer.Write(value.MultilineBlockBracketsOnSameColumn);
      writer.Write(value.NewlineBetweenTypeDefinitionAndMembers);
      writer.Write(value.KeepIfThenInSameLine);
      writer.Write(value.MaxElmishWidth);
      writer.Write(value.SingleArgumentWebMode);
      writer.Write(value.AlignFunctionSignatureToIndentation);
      writer.Write(value.AlternativeLongMemberDefinitions);
      writer.Write(value.SemicolonAtEndOfLine);
      writer.Write(value.MultiLineLambdaClosingNewline);
      writer.Write(value.MaxRecordNumberOfItems);
      writer.Write(value.MaxArrayOrListNumberOfItems);
      writer.Write(value.MaxDotGetExpressionWidth);
      writer.Write(value.DisableElmishSyntax);
      writer.Write(value.KeepIndentInBranch);
      writer.Write(value.BlankLinesAroundNestedMultilineExpressions);
      writer.Write(value.BarBeforeDiscriminatedUnionDeclaration);
      writer.Write(value.StrictMode);
      // The two strings are written last, matching the two ReadString calls that end Read; they
      // are never null, because every instance passed through the constructor.
      writer.Write(value.RecordMultilineFormatter);
      writer.Write(value.ArrayOrListMultilineFormatter);
    };
  }
}
