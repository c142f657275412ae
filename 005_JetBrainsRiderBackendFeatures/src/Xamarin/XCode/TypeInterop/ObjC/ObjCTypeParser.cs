/*
 * Reads an Objective-C header, plus the .m file of the same name beside it if one exists, and
 * builds a model for each class interface with its Interface Builder outlets and actions. Read
 * walks each file line by line through a LineReader and switches on the first token of each line.
 * A ReadingEntity records whether the lines belong to an interface, a protocol or nothing, and
 * @end closes it. Lines inside an interface go to the Parse helpers, which consume tokens from the
 * same LineReader and return false on a mismatch so that Read can warn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Rider.Backend.Features.Xamarin.XCode.TypeSystem;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.TypeInterop.ObjC
{
  public class ObjCTypeParser
  {
    [NotNull] private readonly VirtualFileSystemPath myHeaderPath;
    [CanBeNull] private readonly VirtualFileSystemPath myImplementationPath;

    public ObjCTypeParser(VirtualFileSystemPath headerPath)
    {
      myHeaderPath = headerPath;

      // For Foo.h this looks for Foo.m in the same directory; the check is made once here, so a .m
      // file created later is not seen.
      var path = myHeaderPath.Directory / (myHeaderPath.NameWithoutExtension + ".m");
      if (path.ExistsFile)
      {
        myImplementationPath = path;
      }
    }

    private IEnumerable<VirtualFileSystemPath> GetFiles()
    {
      yield return myHeaderPath;
      if (myImplementationPath != null)
      {
        yield return myImplementationPath;
      }
    }

    public IReadOnlyCollection<NSObjectTypeModel> Read([NotNull] XCodeOutput output)
    {
      var result = new List<NSObjectTypeModel>();
      foreach (var file in GetFiles())
      {
        output.Trace(Strings.Processing_File_Text.Format(file.Name.NON_LOCALIZABLE()));

        using (var stream = file.OpenFileForReading())
        using (var reader = new StreamReader(stream))
        {
          // Reset for each file, so an interface left open at the end of the header does not carry
          // over into the .m file.
          ReadingEntity readingEntity = null;
          var lineReader = new LineReader(reader);
          while (lineReader.NextLine(out var token))
          {
            switch (token)
            {
              // A new @interface replaces any open entity after the warning, so an unclosed
              // interface is dropped.
              case "@interface":
              {
                if (readingEntity != null)
                  output.Warning(myHeaderPath, Strings.UnexpectedInterfaceOn__Text.Format(
                    lineReader.LineInfo.NON_LOCALIZABLE()));

                var model = ParseInterfaceDeclaration(lineReader);
                // A declaration without ': Base', such as Foo (), yields null, and the lines up to
                // its @end are then treated as outside any interface.
                if (model == null)
                {
                  output.Warning(myHeaderPath, Strings.FailedToParseInterfaceDefinitionOn__Text.Format(
                    lineReader.LineInfo.NON_LOCALIZABLE()));
                  readingEntity = null;
                  continue;
                }

                readingEntity = new ReadingInterface(model);
                continue;
              }
              case "@implementation":
                if (readingEntity != null)
                {
                  output.Warning(myHeaderPath, Strings.UnexpectedImplementationOn__Text.Format(
                    lineReader.LineInfo.NON_LOCALIZABLE()));
                }

                // Consumes the whole @implementation block up to @end when it matches a collected
                // class; readingEntity is left as it was.
                ProcessImplementationDeclaration(lineReader, result, output);
                continue;

              case "@protocol":
              {
                if (readingEntity != null)
                {
                  output.Warning(myHeaderPath, Strings.UnexpectedProtocolOn__Text.Format(
                    lineReader.LineInfo.NON_LOCALIZABLE()));
                }

                // Protocol bodies are tracked only so that their members are skipped and their
                // @end is matched.
                readingEntity = new ReadingProtocol();
                continue;
              }

              case "@end":
              {
                if (readingEntity == null)
                {
                  output.Warning(Strings.UnexpectedEndOn__Text.Format(lineReader.LineInfo.NON_LOCALIZABLE()));
                }

                // Only an interface produces a model; closing a protocol, or a stray @end, just
                // clears the state.
                if (!(readingEntity is ReadingInterface readingInterface))
                {
                  readingEntity = null;
                  continue;
                }
                result.Add(readingInterface.Model);
                readingEntity = null;
                continue;
              }
              // NextLine returns a non-identifier character as a token on its own, so a line such
              // as - (IBAction)tap:(id)sender; arrives here as "-".
              case "-":
                if (readingEntity == null)
                {
                  output.Warning(myHeaderPath, Strings.UnexpectedOn__Text.Format(lineReader.LineInfo.NON_LOCALIZABLE()));
                }

                if (!(readingEntity is ReadingInterface readingMethodInterface))
                  continue;
                // Header declarations are parsed with isImplementation false, which adds actions
                // without checking for duplicates.
                if (!ParseMethod(readingMethodInterface.Model, lineReader, false))
                {
                  output.Warning(myHeaderPath, Strings.FailedToParseMethodOn__Text.Format(
                    lineReader.LineInfo.NON_LOCALIZABLE()));
                }

                continue;
              case "@property":
                if (readingEntity == null)
                {
                  output.Warning(myHeaderPath, Strings.UnexpectedPropertyOn__Text.Format(
                    lineReader.LineInfo.NON_LOCALIZABLE()));
                }

                if (!(readingEntity is ReadingInterface readingPropertyInterface))
                  continue;
                if (!ParseProperty(readingPropertyInterface.Model, lineReader))
                {
                  output.Warning(myHeaderPath, Strings.FailedToParsePropertyOn__Text.Format(
                    lineReader.LineInfo.NON_LOCALIZABLE()));
                }

                continue;

              // Handles outlets declared as bare instance-variable lines, such as IBOutlet UILabel
              // *title; inside the interface's braces.
              case "IBOutlet":
              {
                if (readingEntity == null)
                {
                  output.Warning(myHeaderPath, Strings.UnexpectedIBOutletOn__Text.Format(
                    lineReader.LineInfo.NON_LOCALIZABLE()));
                }

                if (!(readingEntity is ReadingInterface readingOutletInterface))
                  continue;
                if (!ParseIBOutlet(readingOutletInterface.Model, lineReader))
                {
                  output.Warning(myHeaderPath, Strings.FailedToParseIBOutletOn__Text.Format(
                    lineReader.LineInfo.NON_LOCALIZABLE()));
                }

                continue;
              }

              case "IBOutletCollection":
              {
                if (readingEntity == null)
                {
                  output.Warning(myHeaderPath, Strings.UnexpectedIBOutletCollectionOn__Text.Format(
                    lineReader.LineInfo.NON_LOCALIZABLE()));
                }

                if (!(readingEntity is ReadingInterface readingArrayOutletInterface))
                  continue;
                if (!ParseIBOutletCollection(readingArrayOutletInterface.Model, lineReader))
                {
                  output.Warning(myHeaderPath, Strings.FailedToParseIBOutletCollectionOn__Text.Format(
                    lineReader.LineInfo.NON_LOCALIZABLE()));
                }
              }
                continue;
            }
          }
        }
      }

      return result;
    }

    private static void ProcessImplementationDeclaration([NotNull] LineReader reader, List<NSObjectTypeModel> result,
      XCodeOutput output)
    {
      if (!reader.NextIdentifier(out var interfaceName))
        return;
      var models = result.FindAll(item => item.Name.Name == interfaceName);
      if (models.Count == 0)
        return;

      // When a name was declared more than once, only the first model with that name receives the
      // actions.
      var model = models.First();
      while (reader.NextLine(out var token))
      {
        switch (token)
        {
          case "-":
            if (!ParseMethod(model, reader, true))
            {
              output.Warning(Strings.FailedToParseMethodOf_On__Text.Format(interfaceName.NON_LOCALIZABLE(),
                reader.LineInfo.NON_LOCALIZABLE()));
            }

            continue;

          case "@end":
            return;
        }
      }
    }

    [CanBeNull]
    private static NSObjectTypeModel ParseInterfaceDeclaration([NotNull] LineReader reader)
    {
      if (reader.NextIdentifier(out var typeName) && reader.NextChar(':') &&
          reader.NextIdentifier(out var baseTypeName))
      {
        return new NSObjectTypeModel(new NSTypeName(typeName), new NSTypeName(baseTypeName));
      }

      return null;
    }

    /// <summary>
    /// Parses the text after '-'. Only a method whose return type is IBAction becomes an action;
    /// any other single-identifier return type, such as void, counts as success without the rest of
    /// the line being read.
    /// </summary>
    private static bool ParseMethod([NotNull] NSObjectTypeModel model, [NotNull] LineReader reader,
      bool isImplementation)
    {
      if (!reader.NextChar('(') || !reader.NextIdentifier(out var methodType) || !reader.NextChar(')'))
        return false;

      if (methodType != "IBAction")
        return true;

      if (!reader.NextIdentifier(out var methodName))
        return false;
      var action = new NSObjectTypeModel.IBActionModel(methodName);
      // A ':' right after the name starts the first parameter, which has no label; a name with no
      // ':' gives an action without parameters.
      if (reader.CurrentChar(':') && !ParseMethodParameter(action, reader, null))
        return false;

      // Each further part is label:(Type)name. For - (IBAction)move:(id)a to:(id)b; the loop runs
      // once, adds parameter b with label to, and then stops at the ';', or at a '{' if the brace
      // is on the same line.
      while (!reader.CurrentChar(';') && !reader.CurrentChar('{') && !reader.EndOfLine())
      {
        if (!reader.NextIdentifier(out var methodLabel))
          return false;
        if (!ParseMethodParameter(action, reader, methodLabel))
          return false;
      }

      // A definition in the .m file may repeat a header declaration, so here the action is added
      // only if no equal action, with the same name and the same parameters in order, is already
      // present.
      if (isImplementation)
      {
        // The method body is skipped up to the first '}' found.
        if (!reader.ReadUntil('}'))
          return false;
        if (model.Actions.FindIndex(item => item.Equals(action)) == -1)
          model.Actions.Add(action);
        return true;
      }

      model.Actions.Add(action);
      return true;
    }

    /// <summary>
    /// Expects :(Type) name, with one optional '*' after the type; the stored type is the bare
    /// identifier, so UIButton * and UIButton give the same type name.
    /// </summary>
    private static bool ParseMethodParameter([NotNull] NSObjectTypeModel.IBActionModel model, [NotNull] LineReader reader,
      [CanBeNull] string label)
    {
      if (!reader.NextChar(':') || !reader.NextChar('(') || !reader.NextIdentifier(out var typeName))
        return false;
      reader.NextChar('*');
      if (!reader.NextChar(')') || !reader.NextIdentifier(out var parameterName))
        return false;

      model.Parameters.Add(new NSObjectTypeModel.IBActionParameterModel(label, parameterName, new NSTypeName(typeName)));
      return true;
    }

    /// <summary>
    /// Requires a parenthesised attribute list of identifiers optionally separated by commas, e.g.
    /// (nonatomic, weak). The identifier after it decides the outcome: IBOutlet and
    /// IBOutletCollection are parsed as outlets, and any other property is accepted and ignored.
    /// </summary>
    private static bool ParseProperty([NotNull] NSObjectTypeModel model, [NotNull] LineReader reader)
    {
      if (!reader.NextChar('('))
        return false;

      // An empty list () ends at once; a line that ends before ')' fails in NextIdentifier, so the
      // loop cannot run past the line.
      while (!reader.CurrentChar(')'))
      {
        if (!reader.NextIdentifier(out _))
          return false;
        reader.NextChar(',');
      }

      if (!reader.NextChar(')'))
        return false;

      if (!reader.NextIdentifier(out var type))
        return false;

      switch (type)
      {
        case "IBOutletCollection":
          return ParseIBOutletCollection(model, reader);

        case "IBOutlet":
          return ParseIBOutlet(model, reader);

        default:
          return true;
      }
    }

    /// <summary>
    /// Expects Type *name; UILabel *titleLabel gives outlet titleLabel of type UILabel, and the '*'
    /// is required.
    /// </summary>
    private static bool ParseIBOutlet([NotNull] NSObjectTypeModel model, [NotNull] LineReader reader)
    {
      if (!reader.NextIdentifier(out var typeName))
        return false;
      if (!reader.NextChar('*'))
        return false;
      if (!reader.NextIdentifier(out var variableName))
        return false;

      model.Outlets.Add(new NSObjectTypeModel.IBOutletModel(variableName, new NSTypeName(typeName), false));
      return true;
    }

    /// <summary>
    /// Expects (ItemType) NSArray *name and stores the outlet with the item type and IsCollection
    /// true. The array type is compared with NSArray ignoring case, and only after the whole
    /// pattern has been read.
    /// </summary>
    private static bool ParseIBOutletCollection([NotNull] NSObjectTypeModel model, [NotNull] LineReader reader)
    {
      if (!reader.NextChar('('))
        return false;
      if (!reader.NextIdentifier(out var itemTypeName))
        return false;
      if (!reader.NextChar(')'))
        return false;

      if (!reader.NextIdentifier(out var arrayType))
        return false;
      if (!reader.NextChar('*'))
        return false;
      if (!reader.NextIdentifier(out var variableName))
        return false;
      if (!string.Equals(arrayType, "NSArray", StringComparison.OrdinalIgnoreCase))
        return false;

      model.Outlets.Add(new NSObjectTypeModel.IBOutletModel(variableName, new NSTypeName(itemTypeName), true));
      return true;
    }

    private abstract class ReadingEntity
    {
    }

    private class ReadingInterface : ReadingEntity
    {
      [NotNull] public NSObjectTypeModel Model { get; }

      public ReadingInterface([NotNull] NSObjectTypeModel model)
      {
        Model = model;
      }
    }

    private class ReadingProtocol : ReadingEntity
    {
    }

    /// <summary>
    /// Tokenizes one line at a time, with myLine as the current line and myIndex as the read
    /// position in it. Only NextLine and ReadUntil move on to following lines; the other methods
    /// stay within the current one.
    /// </summary>
    private class LineReader
    {
      private readonly StreamReader myStreamReader;
      private string myLine;
      private int myIndex;
      private int myLineNumber;

      public LineReader(StreamReader streamReader)
      {
        myStreamReader = streamReader;
      }

      public string LineInfo => $"line {myLineNumber} '{myLine}'";

      public bool NextLine(out string firstToken)
      {
        myLine = myStreamReader.ReadLine();
        myIndex = 0;
        myLineNumber++;
        if (myLine == null)
        {
          firstToken = null;
          return false;
        }

        if (!SkipWhitespaces())
          return NextLine(out firstToken);

        var start = myIndex++;
        var ch = myLine[start];
        if (ch.IsLetterFast() || ch == '_' || ch == '@')
        {
          SkipIdentifierChars();
        }

        firstToken = myLine.Substring(start, myIndex - start);
        return true;
      }

      /// <summary>
      /// Peeks: skips whitespace but does not consume the character, and is false at end of line.
      /// </summary>
      public bool CurrentChar(char expectedChar)
      {
        if (!SkipWhitespaces())
          return false;
        return myLine[myIndex] == expectedChar;
      }

      /// <summary>
      /// Consumes the character only when it matches; the whitespace before it is skipped either
      /// way.
      /// </summary>
      public bool NextChar(char expectedChar)
      {
        if (!SkipWhitespaces())
          return false;
        if (myLine[myIndex] == expectedChar)
        {
          myIndex++;
          return true;
        }

        return false;
      }

      /// <summary>
      /// Identifiers start with a letter or '_' and continue with letters, digits or '_'; on
      /// failure the position stays after any skipped whitespace.
      /// </summary>
      public bool NextIdentifier(out string identifier)
      {
        if (!SkipWhitespaces())
        {
          identifier = null;
          return false;
        }

        var ch = myLine[myIndex];
        if (ch.IsLetterFast() || ch == '_')
        {
          var start = myIndex++;
          SkipIdentifierChars();
          identifier = myLine.Substring(start, myIndex - start);
          return true;
        }

        identifier = null;
        return false;
      }

      private bool SkipWhitespaces()
      {
        while (myIndex < myLine.Length && char.IsWhiteSpace(myLine[myIndex]))
        {
          myIndex++;
        }

        // False when no non-whitespace character is left, which guards each myLine[myIndex] access
        // made after it.
        return myIndex < myLine.Length;
      }

      private void SkipIdentifierChars()
      {
        while (myIndex < myLine.Length && (myLine[myIndex].IsLetterOrDigitFast() || myLine[myIndex] == '_'))
        {
          myIndex++;
        }
      }

      /// <summary>
      /// Counts the last character as the end: for a 10-character line it is true from index 9 on.
      /// </summary>
      public bool EndOfLine()
      {
        return myIndex >= myLine.Length - 1;
      }

      /// <summary>
      /// Advances one character at a time and moves to following lines at end of line. Returns true
      /// when the character is at the current position or when a later line starts with it, and
      /// false if the stream ends first.
      /// </summary>
      public bool ReadUntil(char untilChar)
      {
        while (!CurrentChar(untilChar))
        {
          if (EndOfLine())
          {
            if (!NextLine(out var token))
              return false;
            if (token != null && token == untilChar.ToString())
              return true;
          }
          else myIndex++;
        }

        return true;
      }
    }
  }
}
