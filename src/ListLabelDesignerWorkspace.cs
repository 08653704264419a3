using System.Collections.Specialized;
using System.Collections.Generic;

namespace evrilix.ListLabel14
{
/// <summary>
/// a Workspace in the report Designer
/// </summary>
public class ListLabelDesignerWorkspace
  {
    /// <summary>
    /// These option numbers select which designer string option is read or written; they must match
    /// what the core expects.
    /// </summary>
    private const int OptionProjectName = 1;
    private const int OptionCaption = 2;

    protected ListLabel parentComponent = null;

    protected StringCollection internalProhibitedFunctions = new StringCollection();
    protected StringCollection internalReadOnlyObjects = new StringCollection();
    protected List<LlDesignerAction> internalProhibitedActions = new List<LlDesignerAction>();

    internal ListLabelDesignerWorkspace(ListLabel parent)
    {
      parentComponent = parent;
    }

    /// <summary>
    /// Invokes a designer action
    /// </summary>
    /// <param name="action">The action to perform</param>
    public void InvokeAction(LlDesignerAction action)
    {
      parentComponent.Core.LlDesignerInvokeAction((int)action);
    }

    /// <summary>
    /// Invokes a designer action
    /// </summary>
    /// <param name="menuId">Menu ID of the action</param>
    public void InvokeAction(int menuId)
    {
      parentComponent.Core.LlDesignerInvokeAction(menuId);
    }

    /// <summary>
    /// Redisplays the Designer
    /// </summary>
    public void Refresh()
    {
      parentComponent.Core.LlDesignerRefreshWorkspace();
    }

    /// <summary>
    /// (Re-)opens a workspace
    /// </summary>
    public bool Open(string projectFile, LlDesignerWorkspaceFileMode fileMode, LlDesignerWorkspaceSaveMode saveMode)
    {
     // File mode and save mode are combined with OR into one flags argument, so their values must
     // not share bits.
     return parentComponent.Core.LlDesignerFileOpen(projectFile, (int)fileMode | (int)saveMode);
    }

    /// <summary>
    /// Saves the current workspace
    /// </summary>
    public void Save()
    {
      // 0 is passed as the only option value to the core save call.
      parentComponent.Core.LlDesignerFileSave(0);
    }

    /// <summary>
    /// Display name of the Designer
    /// </summary>
    public string ProjectName
    {
      get { return parentComponent.Core.LlDesignerGetOptionString(OptionProjectName); }
      set { parentComponent.Core.LlDesignerSetOptionString(OptionProjectName, value); }
    }

    /// <summary>
    /// Caption of the <see cref="Designer"/> Window
    /// </summary>
    public string Caption
    {
      get { return parentComponent.Core.LlDesignerGetOptionString(OptionCaption); }
      set { parentComponent.Core.LlDesignerSetOptionString(OptionCaption, value); }
    }

    /// <summary>
    /// Collection of prohibited functions in the expression evaluator
    /// </summary>
    public StringCollection ProhibitedFunctions
    {
      // These collections are live and only the reference is exposed; callers change them in
      // place, and they cannot be replaced.
      get { return internalProhibitedFunctions; }
    }

    /// <summary>
    ///  Collection of object names that cannot be edited in the <see cref="Designer"/>
    /// </summary>
    public StringCollection ReadOnlyObjects
    {
      get { return internalReadOnlyObjects; }
    }

    /// <summary>
    ///  Collection of designer actions that cannot be invoked
    /// </summary>
    public List<LlDesignerAction> ProhibitedActions
    {
      get { return internalProhibitedActions; }
    }


  }//class
}
