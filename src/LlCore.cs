/*
 * Wraps each native report-engine call in an instance method that passes the job handle this
 * object holds, so the job calls depend on LlJobOpen having run and LlJobClose not yet. Text
 * results come through GetString, which calls the native function twice: first for the length,
 * then with a buffer. Expression handles from LlExprParse must be given back to LlExprFree, and
 * RTF object handles from LlRTFCreateObject are passed back to the other LlRTF calls. The
 * ListLabel component drives these calls and keeps the notification delegate referenced.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace evrilix.ListLabel14
{
  /// <summary>
  /// Thin wrappers of the report engine's calls, holding the job handle
  /// </summary>
  public class LlCore
  {
    /// <summary>
    /// The designer asks for the state of the action whose menu id is passed
    /// </summary>
    public const int LL_NTFY_DESIGNER_GETACTIONSTATE = 1;
    /// <summary>
    /// The user chose the action whose menu id is passed
    /// </summary>
    public const int LL_NTFY_DESIGNER_EXECUTEACTION = 2;

    /// <summary>
    /// These are engine type codes. VariableCollection.Define maps Boolean to 3, SByte through
    /// Decimal to 2 and any other type to 1, and EvaluateExpression parses results of types 2 and
    /// 3.
    /// </summary>
    public const int LL_TYPE_TEXT = 1;
    public const int LL_TYPE_NUMERIC = 2;
    public const int LL_TYPE_BOOLEAN = 3;

    /// <summary>
    /// Receives the engine's notifications; the result goes back to the engine
    /// </summary>
    public delegate int LlNotificationCallback(int message, int param);

    /// <summary>
    /// The handle is zero before LlJobOpen and after LlJobClose, and only a positive value counts
    /// as an open job.
    /// </summary>
    protected int internalJobHandle;

    #region dllimports
    /// <summary>
    /// No CharSet is given, so strings marshal as ANSI. ExactSpelling stops the runtime from
    /// searching for A or W suffixed entry points, and bool parameters marshal as 4-byte Win32
    /// BOOLs.
    /// </summary>
    private static class NativeMethods
    {
      [DllImport("cmll14.dll", ExactSpelling = true)] internal extern static int LlJobOpen();
      [DllImport("cmll14.dll", ExactSpelling = true)] internal extern static int LlJobClose(int job);
      /// <summary>
      /// The engine keeps only a function pointer, so the caller must keep the delegate referenced
      /// for as long as it stays registered.
      /// </summary>
      [DllImport("cmll14.dll", ExactSpelling = true)] internal extern static int LlSetNotificationCallback(int job, LlNotificationCallback callback);
      [DllImport("cmll14.dll", ExactSpelling = true)] internal extern static int LlDefineVariableStart(int job);
      [DllImport("cmll14.dll", ExactSpelling = true)] internal extern static int LlDefineFieldStart(int job);
      [DllImport("cmll14.dll", ExactSpelling = true)] internal extern static int LlDefineVariableExt(int job, string name, string content, int type);
      [DllImport("cmll14.dll", ExactSpelling = true)] internal extern static int LlDefineFieldExt(int job, string name, string content, int type);
      [DllImport("cmll14.dll", ExactSpelling = true)] internal extern static IntPtr LlExprParse(int job, string expression, bool includeFields);
      [DllImport("cmll14.dll", ExactSpelling = true)] internal extern static int LlExprType(int job, IntPtr expression);
      /// <summary>
      /// With a null buffer these text calls return the needed length, which GetString relies on.
      /// </summary>
      [DllImport("cmll14.dll", ExactSpelling = true)] internal extern static int LlExprError(int job, StringBuilder buffer, int size);
      [DllImport("cmll14.dll", ExactSpelling = true)] internal extern static int LlExprEvaluate(int job, IntPtr expression, StringBuilder buffer, int size);
      [DllImport("cmll14.dll", ExactSpelling = true)] internal extern static void LlExprFree(int job, IntPtr expression);
      [DllImport("cmll14.dll", ExactSpelling = true)] internal extern static int LlDlgEditLine(int job, IntPtr hwnd, StringBuilder buffer, int size, int types, string title, bool includeFields);
      [DllImport("cmll14.dll", ExactSpelling = true)] internal extern static int LlDesignerAddAction(int job, int menuId, int flags, string menuText, string menuHierarchy, string tooltipText, int iconId, int reserved);
      [DllImport("cmll14.dll", ExactSpelling = true)] internal extern static int LlDesignerProhibitAction(int job, int menuId);
      [DllImport("cmll14.dll", ExactSpelling = true)] internal extern static int LlDesignerProhibitFunction(int job, string function);
      [DllImport("cmll14.dll", ExactSpelling = true)] internal extern static int LlDesignerProhibitEditingObject(int job, string objectName);
      [DllImport("cmll14.dll", ExactSpelling = true)] internal extern static int LlDefineLayout(int job, IntPtr hwnd, int projectType);
      [DllImport("cmll14.dll", ExactSpelling = true)] internal extern static int LlDesignerInvokeAction(int job, int menuId);
      [DllImport("cmll14.dll", ExactSpelling = true)] internal extern static int LlDesignerRefreshWorkspace(int job);
      [DllImport("cmll14.dll", ExactSpelling = true)] internal extern static int LlDesignerFileOpen(int job, string fileName, int flags);
      [DllImport("cmll14.dll", ExactSpelling = true)] internal extern static int LlDesignerFileSave(int job, int flags);
      [DllImport("cmll14.dll", ExactSpelling = true)] internal extern static int LlDesignerGetOptionString(int job, int option, StringBuilder buffer, int size);
      [DllImport("cmll14.dll", ExactSpelling = true)] internal extern static int LlDesignerSetOptionString(int job, int option, string value);
      [DllImport("cmll14.dll", ExactSpelling = true)] internal extern static int LlRTFCreateObject(int job);
      [DllImport("cmll14.dll", ExactSpelling = true)] internal extern static int LlRTFDeleteObject(int job, int handle);
      [DllImport("cmll14.dll", ExactSpelling = true)] internal extern static int LlRTFEditObject(int job, int handle, IntPtr hwnd, IntPtr hdc, int projectType, bool modal);
      [DllImport("cmll14.dll", ExactSpelling = true)] internal extern static int LlRTFGetText(int job, int handle, int flags, StringBuilder buffer, int size);
      [DllImport("cmll14.dll", ExactSpelling = true)] internal extern static int LlRTFSetText(int job, int handle, string text);
      [DllImport("cmll14.dll", ExactSpelling = true)] internal extern static int LlRTFCopyToClipboard(int job, int handle);
      [DllImport("cmll14.dll", ExactSpelling = true)] internal extern static int LlRTFEditorProhibitAction(int job, int handle, int buttonId);
    }
    #endregion

    /// <summary>
    /// Asks the engine for the length of a text, then for the text; an error gives an empty text
    /// </summary>
    private static string GetString(Func<StringBuilder, int, int> call)
    {
      // The first call passes no buffer and size zero, so nothing is written.
      int length = call(null, 0);
      if(length < 0)
      {
        return "";
      }
      // One char beyond the length leaves room for the terminating null. A length of 5 gives
      // capacity 6, and 6 is passed as the size; a length of 0 gives capacity 1 and an empty
      // string.
      StringBuilder buffer = new StringBuilder(length + 1);
      // The second call's result is not checked, and the buffer holds whatever the engine wrote.
      call(buffer, buffer.Capacity);
      return buffer.ToString();
    }

    #region job
    public void LlJobOpen()
    {
      // The returned handle is stored unchecked, and a non-positive value makes LlJobClose skip
      // the native close.
      internalJobHandle = NativeMethods.LlJobOpen();
    }

    public void LlJobClose()
    {
      // The handle is reset so that a second close does not reach the engine.
      if(internalJobHandle > 0)
      {
        NativeMethods.LlJobClose(internalJobHandle);
        internalJobHandle = 0;
      }
    }

    public int LlSetNotificationCallback(LlNotificationCallback callback)
    {
      // Passing null clears the callback, as RemoveLLXBase does.
      return NativeMethods.LlSetNotificationCallback(internalJobHandle, callback);
    }

    /// <summary>
    /// Gives the handle of the active form, or zero
    /// </summary>
    public IntPtr GetActiveWindow()
    {
      // ActiveForm is null while no form of this application is active, and the engine then gets
      // no parent window.
      Form form = Form.ActiveForm;
      return form != null ? form.Handle : IntPtr.Zero;
    }
    #endregion

    #region variables, fields and expressions
    /// <summary>
    /// Starting a new definition round is how VariableCollection.Clear removes all variables;
    /// LlDefineFieldStart does the same for fields.
    /// </summary>
    public int LlDefineVariableStart()
    {
      return NativeMethods.LlDefineVariableStart(internalJobHandle);
    }

    public int LlDefineFieldStart()
    {
      return NativeMethods.LlDefineFieldStart(internalJobHandle);
    }

    /// <summary>
    /// VariableCollection passes content as invariant-culture text, so 2.5 arrives as "2.5"
    /// whatever the current culture.
    /// </summary>
    public int LlDefineVariableExt(string name, string content, int type)
    {
      return NativeMethods.LlDefineVariableExt(internalJobHandle, name, content, type);
    }

    public int LlDefineFieldExt(string name, string content, int type)
    {
      return NativeMethods.LlDefineFieldExt(internalJobHandle, name, content, type);
    }

    /// <summary>
    /// Parses an expression; zero when it fails, see <see cref="LlExprError"/>
    /// </summary>
    public IntPtr LlExprParse(string expression, bool includeFields)
    {
      // With includeFields the expression may also refer to fields, not only to variables.
      return NativeMethods.LlExprParse(internalJobHandle, expression, includeFields);
    }

    public int LlExprType(IntPtr expression)
    {
      return NativeMethods.LlExprType(internalJobHandle, expression);
    }

    /// <summary>
    /// ListLabel.EvaluateExpression uses this text as the message of the ArgumentException it
    /// throws when parsing fails.
    /// </summary>
    public string LlExprError()
    {
      return GetString((buffer, size) => NativeMethods.LlExprError(internalJobHandle, buffer, size));
    }

    public string LlExprEvaluate(IntPtr expression)
    {
      return GetString((buffer, size) => NativeMethods.LlExprEvaluate(internalJobHandle, expression, buffer, size));
    }

    /// <summary>
    /// EvaluateExpression frees each non-zero parsed handle in a finally block, so a result that
    /// fails double.Parse still releases it.
    /// </summary>
    public void LlExprFree(IntPtr expression)
    {
      NativeMethods.LlExprFree(internalJobHandle, expression);
    }

    /// <summary>
    /// Opens the expression dialog; text holds the edited expression afterwards
    /// </summary>
    public int LlDlgEditLine(IntPtr hwnd, ref string text, int types, string title, bool includeFields)
    {
      // The buffer starts with the current text and holds at least 0x4000 (16384) chars, and its
      // capacity is the size handed to the dialog.
      StringBuilder buffer = new StringBuilder(text, 0x4000);
      int result = NativeMethods.LlDlgEditLine(internalJobHandle, hwnd, buffer, buffer.Capacity, types, title, includeFields);
      // text is overwritten from the buffer whatever result the dialog returns.
      text = buffer.ToString();
      return result;
    }
    #endregion

    #region designer
    /// <summary>
    /// Menu ids of user actions start at 10000 in ListLabel.Design, below built-in ids such as
    /// 57600 and 57603.
    /// </summary>
    public int LlDesignerAddAction(int menuId, int flags, string menuText, string menuHierarchy, string tooltipText, int iconId, int reserved)
    {
      return NativeMethods.LlDesignerAddAction(internalJobHandle, menuId, flags, menuText, menuHierarchy, tooltipText, iconId, reserved);
    }

    /// <summary>
    /// Design passes each prohibited LlDesignerAction as its int value, for example FileSave as
    /// 57603.
    /// </summary>
    public int LlDesignerProhibitAction(int menuId)
    {
      return NativeMethods.LlDesignerProhibitAction(internalJobHandle, menuId);
    }

    public int LlDesignerProhibitFunction(string function)
    {
      return NativeMethods.LlDesignerProhibitFunction(internalJobHandle, function);
    }

    /// <summary>
    /// Design calls this for each name in the workspace's ReadOnlyObjects.
    /// </summary>
    public int LlDesignerProhibitEditingObject(string objectName)
    {
      return NativeMethods.LlDesignerProhibitEditingObject(internalJobHandle, objectName);
    }

    /// <summary>
    /// Opens the report designer and returns when it is closed
    /// </summary>
    public int LlDefineLayout(IntPtr hwnd, LlProject projectType)
    {
      // Design passes the active form as parent window and its AutoProjectType, List by default,
      // which is sent as 1.
      return NativeMethods.LlDefineLayout(internalJobHandle, hwnd, (int)projectType);
    }

    public int LlDesignerInvokeAction(int menuId)
    {
      return NativeMethods.LlDesignerInvokeAction(internalJobHandle, menuId);
    }

    public int LlDesignerRefreshWorkspace()
    {
      return NativeMethods.LlDesignerRefreshWorkspace(internalJobHandle);
    }

    public bool LlDesignerFileOpen(string fileName, int flags)
    {
      // Any non-negative native result counts as success, zero included.
      return NativeMethods.LlDesignerFileOpen(internalJobHandle, fileName, flags) >= 0;
    }

    public int LlDesignerFileSave(int flags)
    {
      return NativeMethods.LlDesignerFileSave(internalJobHandle, flags);
    }

    public string LlDesignerGetOptionString(int option)
    {
      // The option id goes to the engine unchanged, and a failing length query gives an empty
      // string through GetString.
      return GetString((buffer, size) => NativeMethods.LlDesignerGetOptionString(internalJobHandle, option, buffer, size));
    }

    public int LlDesignerSetOptionString(int option, string value)
    {
      return NativeMethods.LlDesignerSetOptionString(internalJobHandle, option, value);
    }
    #endregion

    #region RTF
    /// <summary>
    /// The returned handle identifies the RTF object in the other LlRTF calls until
    /// LlRTFDeleteObject releases it.
    /// </summary>
    public int LlRTFCreateObject()
    {
      return NativeMethods.LlRTFCreateObject(internalJobHandle);
    }

    public int LlRTFDeleteObject(int handle)
    {
      return NativeMethods.LlRTFDeleteObject(internalJobHandle, handle);
    }

    public int LlRTFEditObject(int handle, IntPtr hwnd, IntPtr hdc, LlProject projectType, bool modal)
    {
      return NativeMethods.LlRTFEditObject(internalJobHandle, handle, hwnd, hdc, (int)projectType, modal);
    }

    /// <summary>
    /// For example, Plain with Evaluated sends 0x01 | 0x02 = 0x03, while RTF with Raw sends 0.
    /// </summary>
    public string LlRTFGetText(int handle, LlRTFTextMode textMode, LlRTFContentMode contentMode)
    {
      // Text mode and content mode share no bits, so they travel as one flags value.
      return GetString((buffer, size) => NativeMethods.LlRTFGetText(internalJobHandle, handle, (int)textMode | (int)contentMode, buffer, size));
    }

    public int LlRTFSetText(int handle, string text)
    {
      return NativeMethods.LlRTFSetText(internalJobHandle, handle, text);
    }

    public int LlRTFCopyToClipboard(int handle)
    {
      return NativeMethods.LlRTFCopyToClipboard(internalJobHandle, handle);
    }

    /// <summary>
    /// buttonId takes LlRTFEditorAction values, 1 for Bold through 4 for InsertExpression.
    /// </summary>
    public int LlRTFEditorProhibitAction(int handle, int buttonId)
    {
      return NativeMethods.LlRTFEditorProhibitAction(internalJobHandle, handle, buttonId);
    }
    #endregion
  }
}
