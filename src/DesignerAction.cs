using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace evrilix.ListLabel14
{
  /// <summary>
  /// A user defined action in the report Designer
  /// </summary>
  [ToolboxItem(false), ToolboxBitmap(typeof(resfinder), "listlabel14.ListLabel.bmp"), DesignTimeVisible(true), CLSCompliant(true), DefaultProperty("MenuText")]
  public class DesignerAction : Component
  {
    protected string internalMenuText;
    protected string internalMenuHierachy;
    protected string internalTooltipText;
    protected LlActionInsertionType internalActionInsertionType;
    protected int internalIconId;
    protected Keys internalShortcutKeys;
    protected int internalMenuId;
    protected bool internalAddToToolbar = true;

    /// <summary>
    /// Handler for the execution of an action
    /// </summary>
    public delegate void ExecuteActionHandler(object sender, EventArgs e);

    /// <summary>
    /// Handler for querying the state of an action
    /// </summary>
    public delegate void GetActionStateHandler(object sender, GetActionStateEventArgs e);

    /// <summary>
    /// Where the action is placed relative to the menu hierarchy item
    /// </summary>
    public enum LlActionInsertionType
    {
      /// <summary>
      /// Append is 0, so it adds no bits to the flags built in AddAction.
      /// </summary>
      Append = 0,
      Insert = 0x10000000
    }

    /// <summary>
    /// Menu item text
    /// </summary>
    [Description("Menu item text. Use the '.'as separator to create sub items."), DefaultValue(""), Category("Designer")]
    public string MenuText
    {
      get
      {
        return internalMenuText;
      }
      set
      {
        internalMenuText = value;
      }
    }

    /// <summary>
    /// Menu hierarchy
    /// </summary>
    [Description("Menu hierarchy."), Category("Designer"), DefaultValue("")]
    public string MenuHierarchy
    {
      get
      {
        return internalMenuHierachy;
      }
      set
      {
        internalMenuHierachy = value;
      }
    }

    /// <summary>
    /// Tooltip for this action
    /// </summary>
    [Category("Designer"), Description("Tooltip for this action."), DefaultValue("")]
    public string TooltipText
    {
      get
      {
        return internalTooltipText;
      }
      set
      {
        internalTooltipText = value;
      }
    }

    /// <summary>
    /// Gets or sets if the action can also be invoked from the toolbar
    /// </summary>
    [Category("Designer"), Description("Gets or sets if the action can also be invoked from the toolbar."), DefaultValue(true)]
    public bool AddToToolbar
    {
      get
      {
        return internalAddToToolbar;
      }
      set
      {
        internalAddToToolbar = value;
      }
    }

    /// <summary>
    /// Gets or sets where the action is inserted
    /// </summary>
    [Description("Gets or sets if the action will be appended to the menu item given in menu hierarchy or if it will be inserted before that item."), Category("Designer"), DefaultValue(LlActionInsertionType.Append)]
    public LlActionInsertionType InsertionType
    {
      get
      {
        return internalActionInsertionType;
      }
      set
      {
        internalActionInsertionType = value;
      }
    }

    /// <summary>
    /// Gets or sets the Icon ID for this action
    /// </summary>
    [Description("Gets or sets the Icon ID for this action."), DefaultValue(0), Editor(typeof(IconIdEditor), typeof(UITypeEditor)), Category("Designer")]
    public int IconId
    {
      get
      {
        return internalIconId;
      }
      set
      {
        internalIconId = value;
      }
    }

    /// <summary>
    /// Gets or sets the shortcut keys for this action
    /// </summary>
    [Description("Gets or sets the shortcut keys for this action."), Category("Designer")]
    public Keys ShortcutKeys
    {
      get
      {
        return internalShortcutKeys;
      }
      set
      {
        internalShortcutKeys = value;
      }
    }

    /// <summary>
    /// Called when the user executes the action
    /// </summary>
    [Description("This event is called when the user executes the action."), Browsable(true)]
    public event ExecuteActionHandler ExecuteAction;

    internal void OnExecuteAction(EventArgs e)
    {
      if(ExecuteAction != null)
      {
        ExecuteAction(this, e);
      }
    }

    /// <summary>
    /// Used to query the state of the action
    /// </summary>
    [Description("This event is used to query the state of the action (enabled, disabled, hidden)."), Browsable(true)]
    public event GetActionStateHandler GetActionState;

    internal void OnGetActionState(GetActionStateEventArgs e)
    {
      if(GetActionState != null)
      {
        GetActionState(this, e);
      }
    }

    /// <summary>
    /// Registers the action at the Designer of the passed component
    /// </summary>
    internal void AddAction(ListLabel parent)
    {
      int flags = (int)InsertionType;
      if(AddToToolbar)
      {
        // The high flag bits placed here do not overlap the modifier bits or the low 16-bit key
        // code added below.
        flags |= 0x20000000;
      }
      // Each modifier is tested on its own so combinations such as Ctrl+Shift set both bits.
      if((ShortcutKeys & Keys.Control) == Keys.Control)
      {
        flags |= 0x10000;
      }
      if((ShortcutKeys & Keys.Shift) == Keys.Shift)
      {
        flags |= 0x20000;
      }
      if((ShortcutKeys & Keys.Alt) == Keys.Alt)
      {
        flags |= 0x40000;
      }
      // This bit is always set, even when no shortcut is assigned.
      flags |= 0x80000;
      // Only the key code in the low 16 bits is passed on; the modifier bits of Keys are carried
      // by the separate flags above. Ctrl+S gives 0x53.
      flags |= (int)ShortcutKeys & 0xFFFF;
      // MenuId must be assigned before this call; the designer uses it to route execution and
      // state queries back to this action.
      parent.Core.LlDesignerAddAction(MenuId, flags, MenuText, MenuHierarchy, TooltipText, IconId, 0);
    }

    internal int MenuId
    {
      get
      {
        return internalMenuId;
      }
      set
      {
        internalMenuId = value;
      }
    }
  }
}
