/*
 * Checks the C# that ListLabelCodeDomHelper produces and how it names objects. Render prints each
 * statement of a method with the C# CodeDom provider and drops carriage returns, so the expected
 * text uses only newline characters. Target exists only to supply PropertyInfo objects of a flags
 * enum, a Color, a nested enum and a string.
 */
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.CSharp;
using evrilix.ListLabel14.Dom;
using Xunit;

namespace evrilix.ListLabel14.Tests
{
  public class CodeDomHelperTests
  {
    /// <summary>
    /// Hidden is 4, so 5 combines both members; WriteValue rejects 5 for this property but writes
    /// 1.
    /// </summary>
    public enum LlProjectParameterFlags
    {
      Formula = 1,
      Hidden = 4
    }

    public class Target
    {
      public AnchorStyles Anchor { get; set; }
      public Color Color { get; set; }
      public LlProjectParameterFlags Parameter { get; set; }
      public string Text { get; set; }
    }

    private static string Render(CodeMemberMethod method)
    {
      StringWriter writer = new StringWriter();
      foreach(CodeStatement statement in method.Statements)
      {
        new CSharpCodeProvider().GenerateCodeFromStatement(statement, writer, new CodeGeneratorOptions());
      }
      return writer.ToString().Replace("\r", "");
    }

    [Fact]
    public void WritesStatementsThatRebuildAReportObject()
    {
      CodeMemberMethod method = new CodeMemberMethod();
      // A string argument becomes an identifier, not a literal, as new Text(Name) in the expected
      // text shows.
      method.Statements.Add(ListLabelCodeDomHelper.DeclareVariables("Text", "objText", "Name", null));
      method.Statements.Add(ListLabelCodeDomHelper.DeclareVariables("Line", "objLine", new CodeExpressionCollection(new CodeExpression[] { new CodePrimitiveExpression(1) })));
      // Both arguments are copied into the code as written, so key stays an identifier and the
      // quoted value stays a string literal.
      ListLabelCodeDomHelper.AddOption(method, "this", "key", "\"value\"");
      ListLabelCodeDomHelper.WriteLinkToMethod(method, "objText", "objLine", 2);
      ListLabelCodeDomHelper.WriteValue(method, typeof(Target).GetProperty("Text"), "Hi", "objText");
      // A null value yields false and adds no statement to the expected text.
      Assert.False(ListLabelCodeDomHelper.WriteValue(method, new CodeVariableReferenceExpression("a"), null));

      Assert.Equal("Text objText = new Text(Name);\nLine objLine = new Line(1);\n"
        + "this.ParentComponent.Core.LlSetOption(key, \"value\");\nobjText.LinkTo(objLine, 2);\nobjText.Text = \"Hi\";\n", Render(method));
    }

    [Fact]
    public void ObjectNamesCountUpAndKeepDomIds()
    {
      // GetObjectName starts from a null table, and the later calls reuse the table it leaves in
      // names through ref.
      Hashtable names = null;
      ListLabelDomObjectBase first = new ListLabelDomObjectBase();
      first.Id = 7;
      ListLabelDomObjectBase second = new ListLabelDomObjectBase();
      second.Id = 8;

      Assert.Equal("objListLabelDomObjectBase", ListLabelCodeDomHelper.GetObjectName(first, ref names, true));
      // A second object of the same type gets the suffix 2, while the first has none.
      Assert.Equal("objListLabelDomObjectBase2", ListLabelCodeDomHelper.GetObjectName(second, ref names, true));
      // A dotted string is named after its last segment.
      Assert.Equal("objText", ListLabelCodeDomHelper.GetObjectName("A.B.Text", ref names, true));
      // Asking again for an object already named gives back the same name, not a new count.
      Assert.Equal("objListLabelDomObjectBase2", ListLabelCodeDomHelper.GetObjectName(second, ref names, false));
      // A name made from a string has no DOM id, so the lookup gives -1.
      Assert.Equal(-1, ListLabelCodeDomHelper.GetIDfromObjectName(ref names, "objText"));
      Assert.Equal("objListLabelDomObjectBase2", ListLabelCodeDomHelper.GetObjectNameFromID(ref names, 8));
      // An id that no named object carries gives null.
      Assert.Null(ListLabelCodeDomHelper.GetObjectNameFromID(ref names, 9));
    }

    [Fact]
    public void ValuesAreWrittenAfterTheirType()
    {
      CodeMemberMethod method = new CodeMemberMethod();
      // A flags value is written as a parenthesized OR of fully qualified members.
      ListLabelCodeDomHelper.WriteValue(method, typeof(Target).GetProperty("Anchor"), AnchorStyles.Top | AnchorStyles.Left, "obj");
      // White has ARGB 0xFFFFFFFF, which is -1 as a signed int.
      ListLabelCodeDomHelper.WriteValue(method, typeof(Target).GetProperty("Color"), Color.White, "obj");
      Assert.False(ListLabelCodeDomHelper.WriteValue(method, typeof(Target).GetProperty("Parameter"), 5, "obj"));
      Assert.True(ListLabelCodeDomHelper.WriteValue(method, typeof(Target).GetProperty("Parameter"), 1, "obj"));

      Assert.Equal("obj.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left);\n"
        + "obj.Color = System.Drawing.Color.FromArgb(-1);\nobj.Parameter = 1;\n", Render(method));
    }
  }
}
