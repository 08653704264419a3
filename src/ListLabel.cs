using System;
using System.ComponentModel;
using System.Globalization;

namespace evrilix.ListLabel14
{
  /// <summary>
  /// The report component: its job with the report engine, its variables, fields and data source,
  /// and the report designer with its actions and workspace
  /// </summary>
  public class ListLabel : Component
  {
    /// <summary>
    /// Menu id of the first user defined action; the others follow in the order of DesignerActions
    /// </summary>
    private const int FirstActionMenuId = 10000;

    protected LlCore internalCore;
    protected VariableCollection internalVariables;
    protected FieldCollection internalFields;
    protected object internalDataSource;
    protected string internalDataMember;
    protected LlProject internalAutoProjectType = LlProject.List;
    protected LlAutoMasterMode internalAutoMasterMode = LlAutoMasterMode.AsFields;
    protected DesignerActionCollection internalDesignerActions = new DesignerActionCollection();
    protected ListLabelDesignerWorkspace internalDesignerWorkspace;
    // Held here so that the delegate the engine calls is not collected.
    private LlCore.LlNotificationCallback internalCallback;

    /// <summary>
    /// Constructor; opens the job with the report engine
    /// </summary>
    public ListLabel()
    {
      internalCore = new LlCore();
      internalCore.LlJobOpen();
      internalVariables = new VariableCollection(this, false);
      internalFields = new FieldCollection(this);
      internalDesignerWorkspace = new ListLabelDesignerWorkspace(this);
      internalCallback = new LlCore.LlNotificationCallback(OnNotification);
    }

    /// <summary>
    /// Closes the job with the report engine
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      internalCore.LlJobClose();
      base.Dispose(disposing);
    }

    #region properties
    /// <summary>
    /// The wrapper of the report engine's calls
    /// </summary>
    [Browsable(false)]
    public LlCore Core
    {
      get
      {
        return internalCore;
      }
    }

    /// <summary>
    /// Variables of the job
    /// </summary>
    [Browsable(false)]
    public VariableCollection Variables
    {
      get
      {
        return internalVariables;
      }
    }

    /// <summary>
    /// Fields of the job
    /// </summary>
    [Browsable(false)]
    public FieldCollection Fields
    {
      get
      {
        return internalFields;
      }
    }

    /// <summary>
    /// Data source whose schema the RTF control defines
    /// </summary>
    [Description("Data source of the report."), Category("Data"), DefaultValue(null)]
    public object DataSource
    {
      get
      {
        return internalDataSource;
      }
      set
      {
        internalDataSource = value;
      }
    }

    /// <summary>
    /// Table of the data source to use
    /// </summary>
    [Description("Table of the data source to use."), Category("Data"), DefaultValue(null)]
    public string DataMember
    {
      get
      {
        return internalDataMember;
      }
      set
      {
        internalDataMember = value;
      }
    }

    /// <summary>
    /// Project type of the designer
    /// </summary>
    [Description("Project type of the designer."), Category("Data"), DefaultValue(LlProject.List)]
    public LlProject AutoProjectType
    {
      get
      {
        return internalAutoProjectType;
      }
      set
      {
        internalAutoProjectType = value;
      }
    }

    /// <summary>
    /// How the master table is defined
    /// </summary>
    [Description("How the master table is defined: as fields or as variables."), Category("Data"), DefaultValue(LlAutoMasterMode.AsFields)]
    public LlAutoMasterMode AutoMasterMode
    {
      get
      {
        return internalAutoMasterMode;
      }
      set
      {
        internalAutoMasterMode = value;
      }
    }

    /// <summary>
    /// User defined actions of the report Designer
    /// </summary>
    [Description("User defined actions of the report Designer."), Category("Designer"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public DesignerActionCollection DesignerActions
    {
      get
      {
        return internalDesignerActions;
      }
    }

    /// <summary>
    /// The workspace of the report Designer
    /// </summary>
    [Browsable(false)]
    public ListLabelDesignerWorkspace DesignerWorkspace
    {
      get
      {
        return internalDesignerWorkspace;
      }
    }
    #endregion

    #region methods
    /// <summary>
    /// Defines an empty element of the given type as a field or as a variable
    /// </summary>
    public void DefineSchemaElement(string name, Type type, bool asField)
    {
      (asField ? internalFields : internalVariables).Define(name, "", type);
    }

    /// <summary>
    /// Registers this component's notification callback with its job
    /// </summary>
    public void UpdateLLXBase()
    {
      internalCore.LlSetNotificationCallback(internalCallback);
    }

    /// <summary>
    /// Unregisters this component's notification callback
    /// </summary>
    public void RemoveLLXBase()
    {
      internalCore.LlSetNotificationCallback(null);
    }

    /// <summary>
    /// Evaluates an expression over the variables, and the fields with includeFields
    /// </summary>
    /// <returns>a double, string or bool, after the expression's type</returns>
    public object EvaluateExpression(string expression, bool includeFields)
    {
      IntPtr parsed = internalCore.LlExprParse(expression, includeFields);
      if(parsed == IntPtr.Zero)
      {
        throw new ArgumentException(internalCore.LlExprError());
      }
      try
      {
        string result = internalCore.LlExprEvaluate(parsed);
        switch(internalCore.LlExprType(parsed))
        {
          case LlCore.LL_TYPE_NUMERIC:
            return double.Parse(result, CultureInfo.InvariantCulture);
          case LlCore.LL_TYPE_BOOLEAN:
            return bool.Parse(result);
          default:
            return result;
        }
      }
      finally
      {
        internalCore.LlExprFree(parsed);
      }
    }

    /// <summary>
    /// Opens the report Designer with the DesignerActions and the DesignerWorkspace's prohibitions;
    /// returns when it is closed
    /// </summary>
    public void Design()
    {
      UpdateLLXBase();
      for(int i = 0; i < internalDesignerActions.Count; i++)
      {
        internalDesignerActions[i].MenuId = FirstActionMenuId + i;
        internalDesignerActions[i].AddAction(this);
      }
      foreach(LlDesignerAction action in internalDesignerWorkspace.ProhibitedActions)
      {
        internalCore.LlDesignerProhibitAction((int)action);
      }
      foreach(string function in internalDesignerWorkspace.ProhibitedFunctions)
      {
        internalCore.LlDesignerProhibitFunction(function);
      }
      foreach(string objectName in internalDesignerWorkspace.ReadOnlyObjects)
      {
        internalCore.LlDesignerProhibitEditingObject(objectName);
      }
      internalCore.LlDefineLayout(internalCore.GetActiveWindow(), internalAutoProjectType);
    }

    /// <summary>
    /// Answers the designer's state queries and executions of the DesignerActions
    /// </summary>
    private int OnNotification(int message, int param)
    {
      foreach(DesignerAction action in internalDesignerActions)
      {
        if(action.MenuId != param)
        {
          continue;
        }
        if(message == LlCore.LL_NTFY_DESIGNER_GETACTIONSTATE)
        {
          GetActionStateEventArgs e = new GetActionStateEventArgs(LlActionState.Enabled);
          action.OnGetActionState(e);
          return (int)e.ActionState;
        }
        if(message == LlCore.LL_NTFY_DESIGNER_EXECUTEACTION)
        {
          action.OnExecuteAction(EventArgs.Empty);
        }
      }
      return 0;
    }
    #endregion
  }
}
