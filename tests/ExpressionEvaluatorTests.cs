/*
 * Evaluates expressions over variables supplied either as a dictionary or through an existing
 * ListLabel. It checks that engine parse errors surface as ArgumentException with the engine's own
 * message.
 */
using System;
using System.Collections;
using Xunit;

namespace evrilix.ListLabel14.Tests
{
  public class ExpressionEvaluatorTests
  {
    [Fact]
    public void EvaluatesOverDictionaryVariables()
    {
      Hashtable variables = new Hashtable();
      variables["Price"] = 2.5;
      variables["Qty"] = 4;
      variables["Name"] = "Ada";
      // Each evaluator's own ListLabel closes its job, so more evaluators than the engine holds
      // jobs at once can be used in turn.
      for(int i = 0; i < 100; i++)
      using(ExpressionEvaluator evaluator = new ExpressionEvaluator(variables))
      {
        // Price 2.5 times Qty 4 plus 1 gives 11.0, so mixing an integer and a double yields a
        // double.
        Assert.Equal(11.0, evaluator.Evaluate("Price * Qty + 1"));
        Assert.Equal("Ada!", evaluator.Evaluate("Name + \"!\""));
      }
    }

    [Fact]
    public void BadExpressionThrowsTheEngineMessage()
    {
      using(ListLabel ll = new ListLabel())
      using(ExpressionEvaluator evaluator = new ExpressionEvaluator(ll))
      {
        ll.Variables.Add("Qty", 4);
        // The message names only Missing, so Qty, added after the evaluator was built, is still
        // known.
        Assert.Equal("unknown name 'Missing'", Assert.Throws<ArgumentException>(() => evaluator.Evaluate("Qty + Missing")).Message);
        Assert.Equal("')' expected", Assert.Throws<ArgumentException>(() => evaluator.Evaluate("(Qty + 1")).Message);
      }
    }
  }
}
