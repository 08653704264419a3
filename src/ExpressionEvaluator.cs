using System;
using System.Collections;

namespace evrilix.ListLabel14
{
/// <summary>
/// Evaluates and edits expressions
/// </summary>
///
  public class ExpressionEvaluator : IDisposable
  {
    #region Override Finalize
    /// <summary>
    /// The finalizer passes false, so RemoveLLXBase is called only from an explicit Dispose.
    /// </summary>
    ~ExpressionEvaluator()
    {
      Dispose(false);
    }
    #endregion

    private ListLabel Ll;
    private bool isExistingLL;
    private bool disposed;

    #region  constructors
    public ExpressionEvaluator()
    {
      // An evaluator created here owns its own ListLabel, which Dispose disposes instead of
      // calling RemoveLLXBase on it.
      Ll = new ListLabel();
    }
    public ExpressionEvaluator(ListLabel LL)
    {
      Ll = LL;
      // UpdateLLXBase is paired with RemoveLLXBase in Dispose, but only for a ListLabel passed in
      // by the caller.
      Ll.UpdateLLXBase();
      isExistingLL = true;
    }
    public ExpressionEvaluator(ListLabel LL, IDictionary variables)
    {
      Ll = LL;
      Ll.UpdateLLXBase();
      this.Variables.AddFromDictionary(variables);
      isExistingLL = true;
    }
    public ExpressionEvaluator(IDictionary variables)
    {
      Ll = new ListLabel();
      this.Variables.AddFromDictionary(variables);
    }
    #endregion

		/// <summary>
		/// Gets list of current variables, used in last expression evaluation
		/// </summary>
    public VariableCollection Variables
    {
      get { return Ll.Variables; }
    }
		/// <summary>
		/// Opens evrilix Expression Builder with expression.
		/// </summary>
		/// <param name="defaultExpression">expression to use in expression builder</param>
		/// <param name="title">Title for expression builder</param>
		/// <returns>The changed expression.</returns>
		public string EditExpression(string defaultExpression, string title)
    {
      string exp = defaultExpression;
      // exp is passed by ref, so the edited text is returned; a window handle from the active
      // window gives the dialog its owner.
      Ll.Core.LlDlgEditLine(Ll.Core.GetActiveWindow(), ref exp, 0x7FF00000, title, true);
      return exp;
    }

    /// <summary>
    /// Evaluates an expression and returns the result
    /// </summary>
    /// <param name="expression">expression to evaluate</param>
    /// <returns>result</returns>
    public Object Evaluate(System.String expression)
    {
      return Ll.EvaluateExpression(expression, false);
    }
    #region IDisposable implementation
    /// <summary>
    /// private Dispose function
    /// </summary>
    private void Dispose(Boolean disposing)
    {
      if (!disposed)
      {
        if (disposing)
        {
          if (isExistingLL)
          {
            Ll.RemoveLLXBase();
          }
          else
          {
            Ll.Dispose();
          }
        }

      }
      // This is set even on the finalizer path, so a later Dispose call does nothing.
      disposed = true;
    }
    /// <summary>
    /// Public Dispose function. Release references
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
    #endregion
  }
}
