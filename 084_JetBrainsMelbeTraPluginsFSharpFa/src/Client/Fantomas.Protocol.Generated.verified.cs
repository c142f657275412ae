/*
 * Holds one immutable set of 38 configuration values (12 integers, 24 flags and 2 strings) and
 * carries it across an Rd protocol connection. The constructor is the only place the values are
 * set, and every other member reads them back. Deconstruct hands them out by position, Equals and
 * GetHashCode compare and hash all of them, and Print and ToString render them as name/value
 * lines. The static Read and Write delegates are the serializer pair; the wire format has no field
 * tags, so Read must consume values in exactly the order Write emits them, and both follow the
 * constructor's parameter order. Adding, removing or reordering a value means changing the
 * constructor, Deconstruct, Equals, GetHashCode, Print, Read and Write together.
 */
using System;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Util;

namespace JetBrains.MelbeTra.Plugins.FSharp.Fantomas.Client
{
  /// <summary>
  /// The class is sealed, so no subclass can break the exact-type check in Equals(object). Equality
  /// is by field values rather than by reference identity. Implementing IPrintable is what lets the
  /// Rd pretty-printer utilities call Print on it.
  /// </summary>
  public sealed class RdFantomasFormatConfig : IPrintable, IEquatable<RdFantomasFormatConfig>
  {
    /// <summary>
    /// Every property in this class has a private setter and is assigned only in the constructor,
    /// so an instance never changes after it is built; a caller that needs a different value must
    /// construct a new instance.
    /// </summary>
    public int IndentSize
    {
      get;
      private set;
    }
    public int MaxLineLength
    {
      get;
      private set;
    }
    public bool SpaceBeforeParameter
    {
      get;
      private set;
    }
    public bool SpaceBeforeLowercaseInvocation
    {
      get;
      private set;
    }
    public bool SpaceBeforeUppercaseInvocation
    {
      get;
      private set;
    }
    public bool SpaceBeforeClassConstructor
    {
      get;
      private set;
    }
    public bool SpaceBeforeMember
    {
      get;
      private set;
    }
    public bool SpaceBeforeColon
    {
      get;
      private set;
    }
    public bool SpaceAfterComma
    {
      get;
      private set;
    }
    public bool SpaceBeforeSemicolon
    {
      get;
      private set;
    }
    public bool SpaceAfterSemicolon
    {
      get;
      private set;
    }
    public bool IndentOnTryWith
    {
      get;
      private set;
    }
    public bool SpaceAroundDelimiter
    {
      get;
      private set;
    }
    public int MaxIfThenElseShortWidth
    {
      get;
      private set;
    }
    public int MaxInfixOperatorExpression
    {
      get;
      private set;
    }
    public int MaxRecordWidth
    {
      get;
      private set;
    }
    public int MaxArrayOrListWidth
    {
      get;
      private set;
    }
    public int MaxValueBindingWidth
    {
      get;
      private set;
    }
    public int MaxFunctionBindingWidth
    {
      get;
      private set;
    }
    public bool MultilineBlockBracketsOnSameColumn
    {
      get;
      private set;
    }
    public bool NewlineBetweenTypeDefinitionAndMembers
    {
      get;
      private set;
    }
    public bool KeepIfThenInSameLine
    {
      get;
      private set;
    }
    public int MaxElmishWidth
    {
      get;
      private set;
    }
    public bool SingleArgumentWebMode
    {
      get;
      private set;
    }
    public bool AlignFunctionSignatureToIndentation
    {
      get;
      private set;
    }
    public bool AlternativeLongMemberDefinitions
    {
      get;
      private set;
    }
    public bool SemicolonAtEndOfLine
    {
      get;
      private set;
    }
    public bool MultiLineLambdaClosingNewline
    {
      get;
      private set;
    }
    public int MaxRecordNumberOfItems
    {
      get;
      private set;
    }
    public int MaxArrayOrListNumberOfItems
    {
      get;
      private set;
    }
    public int MaxDotGetExpressionWidth
    {
      get;
      private set;
    }
    public bool DisableElmishSyntax
    {
      get;
      private set;
    }
    public bool KeepIndentInBranch
    {
      get;
      private set;
    }
    public bool BlankLinesAroundNestedMultilineExpressions
    {
      get;
      private set;
    }
    public bool BarBeforeDiscriminatedUnionDeclaration
    {
      get;
      private set;
    }
    public bool StrictMode
    {
      get;
      private set;
    }
    /// <summary>
    /// The constructor rejects null, so this is never null. Its text is stored as given, and no
    /// check restricts which strings are accepted.
    /// </summary>
    public string RecordMultilineFormatter
    {
      get;
      private set;
    }
    public string ArrayOrListMultilineFormatter
    {
      get;
      private set;
    }
    /// <summary>
    /// The parameters are in the same order as the properties, and that order is also the wire
    /// order used by Read and Write. Positional calls with many adjacent ints or bools will compile
    /// even if two arguments are swapped, so named arguments help when calling this by hand.
    /// </summary>
    public RdFantomasFormatConfig(int indentSize, int maxLineLength, bool spaceBeforeParameter, bool spaceBeforeLowercaseInvocation, bool spaceBeforeUppercaseInvocation, bool spaceBeforeClassConstructor, bool spaceBeforeMember, bool spaceBeforeColon, bool spaceAfterComma, bool spaceBeforeSemicolon, bool spaceAfterSemicolon, bool indentOnTryWith, bool spaceAroundDelimiter, int maxIfThenElseShortWidth, int maxInfixOperatorExpression, int maxRecordWidth, int maxArrayOrListWidth, int maxValueBindingWidth, int maxFunctionBindingWidth, bool multilineBlockBracketsOnSameColumn, bool newlineBetweenTypeDefinitionAndMembers, bool keepIfThenInSameLine, int maxElmishWidth, bool singleArgumentWebMode, bool alignFunctionSignatureToIndentation, bool alternativeLongMemberDefinitions, bool semicolonAtEndOfLine, bool multiLineLambdaClosingNewline, int maxRecordNumberOfItems, int maxArrayOrListNumberOfItems, int maxDotGetExpressionWidth, bool disableElmishSyntax, bool keepIndentInBranch, bool blankLinesAroundNestedMultilineExpressions, bool barBeforeDiscriminatedUnionDeclaration, bool strictMode, string recordMultilineFormatter, string arrayOrListMultilineFormatter)
    {
      // Only the two string parameters are checked. The integers and flags are stored without any
      // range test, so zero or negative widths and counts pass through unchanged. These null
      // checks are also what let GetHashCode call GetHashCode on both strings without testing for
      // null first.
      if (recordMultilineFormatter == null) throw new ArgumentNullException("recordMultilineFormatter");
      if (arrayOrListMultilineFormatter == null) throw new ArgumentNullException("arrayOrListMultilineFormatter");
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
    /// Allows positional deconstruction of an instance, with the out parameters in constructor
    /// order. Passing the deconstructed values back into the constructor therefore rebuilds an
    /// instance that Equals reports as equal to this one.
    /// </summary>
    public void Deconstruct(out int indentSize, out int maxLineLength, out bool spaceBeforeParameter, out bool spaceBeforeLowercaseInvocation, out bool spaceBeforeUppercaseInvocation, out bool spaceBeforeClassConstructor, out bool spaceBeforeMember, out bool spaceBeforeColon, out bool spaceAfterComma, out bool spaceBeforeSemicolon, out bool spaceAfterSemicolon, out bool indentOnTryWith, out bool spaceAroundDelimiter, out int maxIfThenElseShortWidth, out int maxInfixOperatorExpression, out int maxRecordWidth, out int maxArrayOrListWidth, out int maxValueBindingWidth, out int maxFunctionBindingWidth, out bool multilineBlockBracketsOnSameColumn, out bool newlineBetweenTypeDefinitionAndMembers, out bool keepIfThenInSameLine, out int maxElmishWidth, out bool singleArgumentWebMode, out bool alignFunctionSignatureToIndentation, out bool alternativeLongMemberDefinitions, out bool semicolonAtEndOfLine, out bool multiLineLambdaClosingNewline, out int maxRecordNumberOfItems, out int maxArrayOrListNumberOfItems, out int maxDotGetExpressionWidth, out bool disableElmishSyntax, out bool keepIndentInBranch, out bool blankLinesAroundNestedMultilineExpressions, out bool barBeforeDiscriminatedUnionDeclaration, out bool strictMode, out string recordMultilineFormatter, out string arrayOrListMultilineFormatter)
    {
      indentSize = IndentSize;
      maxLineLength = MaxLineLength;
      spaceBeforeParameter = SpaceBeforeParameter;
      spaceBeforeLowercaseInvocation = SpaceBeforeLowercaseInvocation;
      spaceBeforeUppercaseInvocation = SpaceBeforeUppercaseInvocation;
      spaceBeforeClassConstructor = SpaceBeforeClassConstructor;
      spaceBeforeMember = SpaceBeforeMember;
      spaceBeforeColon = SpaceBeforeColon;
      spaceAfterComma = SpaceAfterComma;
      spaceBeforeSemicolon = SpaceBeforeSemicolon;
      spaceAfterSemicolon = SpaceAfterSemicolon;
      indentOnTryWith = IndentOnTryWith;
      spaceAroundDelimiter = SpaceAroundDelimiter;
      maxIfThenElseShortWidth = MaxIfThenElseShortWidth;
      maxInfixOperatorExpression = MaxInfixOperatorExpression;
      maxRecordWidth = MaxRecordWidth;
      maxArrayOrListWidth = MaxArrayOrListWidth;
      maxValueBindingWidth = MaxValueBindingWidth;
      maxFunctionBindingWidth = MaxFunctionBindingWidth;
      multilineBlockBracketsOnSameColumn = MultilineBlockBracketsOnSameColumn;
      newlineBetweenTypeDefinitionAndMembers = NewlineBetweenTypeDefinitionAndMembers;
      keepIfThenInSameLine = KeepIfThenInSameLine;
      maxElmishWidth = MaxElmishWidth;
      singleArgumentWebMode = SingleArgumentWebMode;
      alignFunctionSignatureToIndentation = AlignFunctionSignatureToIndentation;
      alternativeLongMemberDefinitions = AlternativeLongMemberDefinitions;
      semicolonAtEndOfLine = SemicolonAtEndOfLine;
      multiLineLambdaClosingNewline = MultiLineLambdaClosingNewline;
      maxRecordNumberOfItems = MaxRecordNumberOfItems;
      maxArrayOrListNumberOfItems = MaxArrayOrListNumberOfItems;
      maxDotGetExpressionWidth = MaxDotGetExpressionWidth;
      disableElmishSyntax = DisableElmishSyntax;
      keepIndentInBranch = KeepIndentInBranch;
      blankLinesAroundNestedMultilineExpressions = BlankLinesAroundNestedMultilineExpressions;
      barBeforeDiscriminatedUnionDeclaration = BarBeforeDiscriminatedUnionDeclaration;
      strictMode = StrictMode;
      recordMultilineFormatter = RecordMultilineFormatter;
      arrayOrListMultilineFormatter = ArrayOrListMultilineFormatter;
    }
    /// <summary>
    /// Null gives false, and the same reference gives true before any field is compared. After
    /// those checks, the object is cast and handed to the typed overload.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      // An object of any other runtime type is unequal, even if it exposes the same values.
      // Because the class is sealed, this check is equivalent to a plain type test.
      if (obj.GetType() != GetType()) return false;
      return Equals((RdFantomasFormatConfig)obj);
    }
    
    /// <summary>
    /// Returns true only when all 38 properties match.
    /// </summary>
    public bool Equals(RdFantomasFormatConfig other)
    {
      // No equality operator is declared in this class, so this compares references and does not
      // recurse into Equals.
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // Integers and flags are compared by value. The two strings are compared with the string
      // equality operator, which is an ordinal, case-sensitive comparison of their contents, so
      // "A" and "a" differ. The chain of && stops at the first mismatch. The fields compared here
      // must stay the same as the fields hashed in GetHashCode, or two equal instances could
      // produce different hashes.
      return IndentSize == other.IndentSize && MaxLineLength == other.MaxLineLength && SpaceBeforeParameter == other.SpaceBeforeParameter && SpaceBeforeLowercaseInvocation == other.SpaceBeforeLowercaseInvocation && SpaceBeforeUppercaseInvocation == other.SpaceBeforeUppercaseInvocation && SpaceBeforeClassConstructor == other.SpaceBeforeClassConstructor && SpaceBeforeMember == other.SpaceBeforeMember && SpaceBeforeColon == other.SpaceBeforeColon && SpaceAfterComma == other.SpaceAfterComma && SpaceBeforeSemicolon == other.SpaceBeforeSemicolon && SpaceAfterSemicolon == other.SpaceAfterSemicolon && IndentOnTryWith == other.IndentOnTryWith && SpaceAroundDelimiter == other.SpaceAroundDelimiter && MaxIfThenElseShortWidth == other.MaxIfThenElseShortWidth && MaxInfixOperatorExpression == other.MaxInfixOperatorExpression && MaxRecordWidth == other.MaxRecordWidth && MaxArrayOrListWidth == other.MaxArrayOrListWidth && MaxValueBindingWidth == other.MaxValueBindingWidth && MaxFunctionBindingWidth == other.MaxFunctionBindingWidth && MultilineBlockBracketsOnSameColumn == other.MultilineBlockBracketsOnSameColumn && NewlineBetweenTypeDefinitionAndMembers == other.NewlineBetweenTypeDefinitionAndMembers && KeepIfThenInSameLine == other.KeepIfThenInSameLine && MaxElmishWidth == other.MaxElmishWidth && SingleArgumentWebMode == other.SingleArgumentWebMode && AlignFunctionSignatureToIndentation == other.AlignFunctionSignatureToIndentation && AlternativeLongMemberDefinitions == other.AlternativeLongMemberDefinitions && SemicolonAtEndOfLine == other.SemicolonAtEndOfLine && MultiLineLambdaClosingNewline == other.MultiLineLambdaClosingNewline && MaxRecordNumberOfItems == other.MaxRecordNumberOfItems && MaxArrayOrListNumberOfItems == other.MaxArrayOrListNumberOfItems && MaxDotGetExpressionWidth == other.MaxDotGetExpressionWidth && DisableElmishSyntax == other.DisableElmishSyntax && KeepIndentInBranch == other.KeepIndentInBranch && BlankLinesAroundNestedMultilineExpressions == other.BlankLinesAroundNestedMultilineExpressions && BarBeforeDiscriminatedUnionDeclaration == other.BarBeforeDiscriminatedUnionDeclaration && StrictMode == other.StrictMode && RecordMultilineFormatter == other.RecordMultilineFormatter && ArrayOrListMultilineFormatter == other.ArrayOrListMultilineFormatter;
    }
    
    /// <summary>
    /// Combines each property's hash into a running total, multiplying the total by 31 before each
    /// addition, and visits the properties in constructor order.
    /// </summary>
    public override int GetHashCode()
    {
      // With 38 multiplications by 31, the total overflows int very quickly. The unchecked block
      // makes it wrap silently instead of throwing OverflowException, even if the project is built
      // with checked arithmetic enabled.
      unchecked
      {
        int __r = 0;
        // An int hashes to its own value. For example, with IndentSize 4 and MaxLineLength 120,
        // the first two steps give 0*31+4 = 4 and then 4*31+120 = 244. Each bool then adds 1 for
        // true or 0 for false after the multiplication.
        __r = __r * 31 + IndentSize.GetHashCode();
        __r = __r * 31 + MaxLineLength.GetHashCode();
        __r = __r * 31 + SpaceBeforeParameter.GetHashCode();
        __r = __r * 31 + SpaceBeforeLowercaseInvocation.GetHashCode();
        __r = __r * 31 + SpaceBeforeUppercaseInvocation.GetHashCode();
        __r = __r * 31 + SpaceBeforeClassConstructor.GetHashCode();
        __r = __r * 31 + SpaceBeforeMember.GetHashCode();
        __r = __r * 31 + SpaceBeforeColon.GetHashCode();
        __r = __r * 31 + SpaceAfterComma.GetHashCode();
        __r = __r * 31 + SpaceBeforeSemicolon.GetHashCode();
        __r = __r * 31 + SpaceAfterSemicolon.GetHashCode();
        __r = __r * 31 + IndentOnTryWith.GetHashCode();
        __r = __r * 31 + SpaceAroundDelimiter.GetHashCode();
        __r = __r * 31 + MaxIfThenElseShortWidth.GetHashCode();
        __r = __r * 31 + MaxInfixOperatorExpression.GetHashCode();
        __r = __r * 31 + MaxRecordWidth.GetHashCode();
        __r = __r * 31 + MaxArrayOrListWidth.GetHashCode();
        __r = __r * 31 + MaxValueBindingWidth.GetHashCode();
        __r = __r * 31 + MaxFunctionBindingWidth.GetHashCode();
        __r = __r * 31 + MultilineBlockBracketsOnSameColumn.GetHashCode();
        __r = __r * 31 + NewlineBetweenTypeDefinitionAndMembers.GetHashCode();
        __r = __r * 31 + KeepIfThenInSameLine.GetHashCode();
        __r = __r * 31 + MaxElmishWidth.GetHashCode();
        __r = __r * 31 + SingleArgumentWebMode.GetHashCode();
        __r = __r * 31 + AlignFunctionSignatureToIndentation.GetHashCode();
        __r = __r * 31 + AlternativeLongMemberDefinitions.GetHashCode();
        __r = __r * 31 + SemicolonAtEndOfLine.GetHashCode();
        __r = __r * 31 + MultiLineLambdaClosingNewline.GetHashCode();
        __r = __r * 31 + MaxRecordNumberOfItems.GetHashCode();
        __r = __r * 31 + MaxArrayOrListNumberOfItems.GetHashCode();
        __r = __r * 31 + MaxDotGetExpressionWidth.GetHashCode();
        __r = __r * 31 + DisableElmishSyntax.GetHashCode();
        __r = __r * 31 + KeepIndentInBranch.GetHashCode();
        __r = __r * 31 + BlankLinesAroundNestedMultilineExpressions.GetHashCode();
        __r = __r * 31 + BarBeforeDiscriminatedUnionDeclaration.GetHashCode();
        __r = __r * 31 + StrictMode.GetHashCode();
        // The strings' GetHashCode is called directly. The constructor's null checks are what keep
        // these two calls from throwing.
        __r = __r * 31 + RecordMultilineFormatter.GetHashCode();
        __r = __r * 31 + ArrayOrListMultilineFormatter.GetHashCode();
        // The result depends on the order of the steps, so reordering them changes every hash,
        // although equality itself is unaffected.
        return __r;
      }
    }
    /// <summary>
    /// Writes a header line, then one "name = value" line per property inside an indented block,
    /// then a closing parenthesis. The labels use lower camel case and match the constructor
    /// parameter names, not the property names.
    /// </summary>
    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdFantomasFormatConfig (");
      // IndentCookie returns a disposable. Ending the using block removes the extra indentation
      // before the closing parenthesis is printed.
      using (printer.IndentCookie())
      {
        // Each value takes three calls: the label, the value through the PrintEx extension, and a
        // line break.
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
        // The two strings go through the same PrintEx path as the integers and flags, with the
        // same three-call pattern.
        printer.Print("recordMultilineFormatter = "); RecordMultilineFormatter.PrintEx(printer); printer.Println();
        printer.Print("arrayOrListMultilineFormatter = "); ArrayOrListMultilineFormatter.PrintEx(printer); printer.Println();
      }
      // Print (not Println) is used here, so no line break follows the closing parenthesis and the
      // caller decides what comes next.
      printer.Print(")");
    }
    /// <summary>
    /// Builds the string by running Print against a SingleLinePrettyPrinter, so the labels and
    /// their order match Print exactly.
    /// </summary>
    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    /// <summary>
    /// The deserializer reads the 38 values by position, with no tags, names or lengths, and passes
    /// them to the constructor; ctx is not used. If the order or type of any value differs from
    /// Write, every later value is misread.
    /// </summary>
    public static CtxReadDelegate<RdFantomasFormatConfig> Read = (ctx, reader) => 
    {
      // The sequence starts with IndentSize and MaxLineLength as two ints, then eleven bools. This
      // is exactly the order in which Write emits them.
      var indentSize = reader.ReadInt();
      var maxLineLength = reader.ReadInt();
      var spaceBeforeParameter = reader.ReadBool();
      var spaceBeforeLowercaseInvocation = reader.ReadBool();
      var spaceBeforeUppercaseInvocation = reader.ReadBool();
      var spaceBeforeClassConstructor = reader.ReadBool();
      var spaceBeforeMember = reader.ReadBool();
      var spaceBeforeColon = reader.ReadBool();
      var spaceAfterComma = reader.ReadBool();
      var spaceBeforeSemicolon = reader.ReadBool();
      var spaceAfterSemicolon = reader.ReadBool();
      var indentOnTryWith = reader.ReadBool();
      var spaceAroundDelimiter = reader.ReadBool();
      var maxIfThenElseShortWidth = reader.ReadInt();
      var maxInfixOperatorExpression = reader.ReadInt();
      var maxRecordWidth = reader.ReadInt();
      var maxArrayOrListWidth = reader.ReadInt();
      var maxValueBindingWidth = reader.ReadInt();
      var maxFunctionBindingWidth = reader.ReadInt();
      var multilineBlockBracketsOnSameColumn = reader.ReadBool();
      var newlineBetweenTypeDefinitionAndMembers = reader.ReadBool();
      var keepIfThenInSameLine = reader.ReadBool();
      var maxElmishWidth = reader.ReadInt();
      var singleArgumentWebMode = reader.ReadBool();
      var alignFunctionSignatureToIndentation = reader.ReadBool();
      var alternativeLongMemberDefinitions = reader.ReadBool();
      var semicolonAtEndOfLine = reader.ReadBool();
      var multiLineLambdaClosingNewline = reader.ReadBool();
      var maxRecordNumberOfItems = reader.ReadInt();
      var maxArrayOrListNumberOfItems = reader.ReadInt();
      var maxDotGetExpressionWidth = reader.ReadInt();
      var disableElmishSyntax = reader.ReadBool();
      var keepIndentInBranch = reader.ReadBool();
      var blankLinesAroundNestedMultilineExpressions = reader.ReadBool();
      var barBeforeDiscriminatedUnionDeclaration = reader.ReadBool();
      var strictMode = reader.ReadBool();
      // If ReadString yields null for either string, the constructor throws ArgumentNullException.
      // In that case the whole read fails and no partial instance is produced.
      var recordMultilineFormatter = reader.ReadString();
      var arrayOrListMultilineFormatter = reader.ReadString();
      // The values are first gathered into locals and the object is built in one call at the end,
      // because the constructor is the only way to set the properties.
      return new RdFantomasFormatConfig(indentSize, maxLineLength, spaceBeforeParameter, spaceBeforeLowercaseInvocation, spaceBeforeUppercaseInvocation, spaceBeforeClassConstructor, spaceBeforeMember, spaceBeforeColon, spaceAfterComma, spaceBeforeSemicolon, spaceAfterSemicolon, indentOnTryWith, spaceAroundDelimiter, maxIfThenElseShortWidth, maxInfixOperatorExpression, maxRecordWidth, maxArrayOrListWidth, maxValueBindingWidth, maxFunctionBindingWidth, multilineBlockBracketsOnSameColumn, newlineBetweenTypeDefinitionAndMembers, keepIfThenInSameLine, maxElmishWidth, singleArgumentWebMode, alignFunctionSignatureToIndentation, alternativeLongMemberDefinitions, semicolonAtEndOfLine, multiLineLambdaClosingNewline, maxRecordNumberOfItems, maxArrayOrListNumberOfItems, maxDotGetExpressionWidth, disableElmishSyntax, keepIndentInBranch, blankLinesAroundNestedMultilineExpressions, barBeforeDiscriminatedUnionDeclaration, strictMode, recordMultilineFormatter, arrayOrListMultilineFormatter);
    };
    
    /// <summary>
    /// The serializer writes every property in the order Read consumes them; ctx is not used. value
    /// is dereferenced on the first line, so this delegate does not handle a null instance.
    /// </summary>
    public static CtxWriteDelegate<RdFantomasFormatConfig> Write = (ctx, writer, value) => 
    {
      // The Write overload is chosen by the static type of each property, so ints go through the
      // int writer and bools through the bool writer. Changing a property's type changes its wire
      // encoding, and Read must be changed to match.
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
      // The two strings are written last, which matches the two ReadString calls at the end of
      // Read.
      writer.Write(value.RecordMultilineFormatter);
      writer.Write(value.ArrayOrListMultilineFormatter);
    };
  }
}
