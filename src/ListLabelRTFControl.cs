/*
 * Hosts a native rich text editor object, created through the parent ListLabel's Core, inside a
 * Windows Forms control. While no window handle exists, and always in design mode, Content reads
 * and writes m_BufferedContent instead. Handle_Created then creates the native object, pushes the
 * buffered text into it, defines schema elements from a DataSet or DataTable data source and opens
 * the editor in this control's window. After that, Content, CopyToClipboard and ProhibitAction go
 * straight to the native object through m_Handle, and Dispose deletes it. ParentComponent must be
 * set before the handle is created outside design mode.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace evrilix.ListLabel14
{
  /// <summary>
  /// RTF control
  /// </summary>
  [System.ComponentModel.Designer(typeof(evrilix.ListLabel14.RTFControlDesigner), typeof(System.ComponentModel.Design.IDesigner)), CLSCompliant(true), Description("A rich text editing control encapsulating the Windows control."), DefaultBindingPropertyAttribute(""), ToolboxBitmap(typeof(resfinder), "listlabel14.ListLabel.bmp"), DesignTimeVisible(true), ToolboxItem(true)]
  public class ListLabelRTFControl : System.Windows.Forms.Control
  {
    #region internal variables
    protected internal ListLabel m_ParentComponent;
    /// <summary>
    /// Identifies the native RTF object. Zero means none exists, which Dispose and Handle_Created
    /// both test for.
    /// </summary>
    protected internal int m_Handle;
    protected internal LlRTFTextMode m_TextMode;
    protected internal LlRTFContentMode m_ContentMode;
    /// <summary>
    /// Stays true until Handle_Created runs outside design mode; while it is set, Content uses the
    /// buffer.
    /// </summary>
    protected internal bool m_Initializing;
    /// <summary>
    /// Holds the text while no native object exists, and carries the text over when the handle is
    /// recreated.
    /// </summary>
    protected internal string m_BufferedContent;
    #endregion

    #region constructors
    /// <summary>
    /// Constructor
    /// sets the default modes and buffers the content until the handle is created
    /// </summary>
    public ListLabelRTFControl()
    {
      m_Initializing = true;
      m_TextMode = LlRTFTextMode.RTF;
      m_ContentMode = LlRTFContentMode.Raw;
      m_BufferedContent = "";
      // Creating the native object waits for the window handle, because LlRTFEditObject needs
      // this.Handle.
      HandleCreated+=new EventHandler(Handle_Created);
    }
    #endregion

    #region methods
    public int ObjectInstance
    {
      get
      {
        return (m_Handle);
      }
    }

    protected override void Dispose(bool disposing)
    {
      // Zeroing m_Handle makes any later Dispose call skip the delete; m_ParentComponent must
      // still be set at this point.
      if(m_Handle != 0)
      {
        this.m_ParentComponent.Core.LlRTFDeleteObject(m_Handle);
        m_Handle = 0;
      }
      base.Dispose(disposing);
    }
    /// <summary>
    /// eventhandler for handle created event for windows
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">eventparameter</param>
    private void Handle_Created(object sender,System.EventArgs e)
    {
      if(this.m_ParentComponent != null && !this.DesignMode)
      {
        // Cleared before Content is assigned below, so the setter sends the buffered text to the
        // new native object instead of buffering it again.
        this.m_Initializing = false;

        // A recreated window handle gets a new native object: the old one's text is kept and the
        // old object deleted.
        if(this.m_Handle != 0)
        {
          this.m_BufferedContent = this.m_ParentComponent.Core.LlRTFGetText(this.m_Handle, LlRTFTextMode.RTF, LlRTFContentMode.Raw);
          this.m_ParentComponent.Core.LlRTFDeleteObject(this.m_Handle);
        }
        this.m_Handle = this.m_ParentComponent.Core.LlRTFCreateObject();
        this.Content = this.m_BufferedContent;

        if(this.m_ParentComponent.DataSource is System.Data.DataSet
          || this.m_ParentComponent.DataSource is System.Data.DataTable)
        {
          // Only DataSet and DataTable sources are handled; any other DataSource defines no schema.
          System.Data.DataSet myDataSet = this.m_ParentComponent.DataSource as System.Data.DataSet;
          // A DataTable is taken as it is; of a DataSet, a DataMember that is missing or unknown
          // falls back to the first table.
          System.Data.DataTable myDataTable = (myDataSet == null) ? (System.Data.DataTable)this.m_ParentComponent.DataSource
                                                 : ((this.m_ParentComponent.DataMember != null)
                                                 && (myDataSet.Tables[this.m_ParentComponent.DataMember] != null))
                                                 ? myDataSet.Tables[this.m_ParentComponent.DataMember]
                                                 : myDataSet.Tables[0];

          // The parent's variables and fields are cleared first, so only the chosen table's
          // columns remain defined.
          this.m_ParentComponent.Variables.Clear();
          this.m_ParentComponent.Fields.Clear();
          // asFields is true only for list projects whose AutoMasterMode is not AsVariables.
          bool asFields = (this.m_ParentComponent.AutoMasterMode != LlAutoMasterMode.AsVariables
                           & this.m_ParentComponent.AutoProjectType == LlProject.List);

          foreach(System.Data.DataColumn myColumn in myDataTable.Columns)
          {
            // Each column is named TableName.ColumnName; for example, column Id of table Orders
            // gives Orders.Id.
            this.m_ParentComponent.DefineSchemaElement
              (
               myDataTable.TableName + "." + myColumn.ColumnName,
               myColumn.DataType,
               asFields
              );
          }
        }
        // The editor opens inside this control's own window, using the parent's AutoProjectType.
        this.m_ParentComponent.Core.LlRTFEditObject(this.m_Handle, this.Handle, IntPtr.Zero, this.m_ParentComponent.AutoProjectType, false);
      }
      else if(!this.DesignMode)
      {
        // Without a parent component this throws outside design mode; in design mode nothing
        // happens.
        throw (new NoParentComponentException("ListLabelRTFControl needs ParentComponent of type ListLabel."));
      }
    }
    #endregion
    #region interopservice methods
    protected override CreateParams CreateParams
    {
      [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, UnmanagedCode=true)]
      get
      {
        CreateParams cp =  base.CreateParams;
        // A style bit is ORed into the base parameters on every read, and the other parameters are
        // kept.
        cp.Style |= 0x02000000;
        return cp;
      }
    }
    #endregion

    #region properties
    /// <summary>
    /// get/set Parent component for the editor
    /// </summary>
    [Description("Parent component for the editor."), Browsable(true)]
    public ListLabel ParentComponent
    {
     get
      {
        return m_ParentComponent;
      }
      set
      {
        this.m_ParentComponent = value;
      }
    }
    /// <summary>
    /// get/set text mode for content
    /// </summary>
    [Description("Text mode for content property. Set to Plain for Plain text, RTF otherwise."), Browsable(true), DefaultValue(LlRTFTextMode.RTF)]
    public LlRTFTextMode TextMode
    {
     get
      {
        return m_TextMode;
      }
      set
      {
        this.m_TextMode = value;
      }
    }

    /// <summary>
    /// get/set content mode for content
    /// </summary>
    [Description("Content mode for the content property."), Browsable(true), DefaultValue(LlRTFContentMode.Raw)]
    public LlRTFContentMode ContentMode
    {
     get
      {
        return m_ContentMode;
      }
      set
      {
        this.m_ContentMode = value;
      }
    }

    /// <summary>
    /// get/set Text content of the control
    /// </summary>
    [Description("Text content of the control."), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
    public string Content
    {
     get
      {
        // Until the native object exists, Content is the buffered text.
        if (this.m_Initializing || this.DesignMode)
        {
          return this.m_BufferedContent;
        }
        // Once the native object exists, the text is read from it in the current TextMode and
        // ContentMode.
        return this.m_ParentComponent.Core.LlRTFGetText(this.m_Handle, this.m_TextMode, this.m_ContentMode);
      }
      set
      {
        if (!this.m_Initializing && !this.DesignMode)
        {
          // The value is passed as it is; TextMode and ContentMode are not used when writing.
          this.m_ParentComponent.Core.LlRTFSetText(this.m_Handle, value);
        }
        else
        {
          this.m_BufferedContent = value;
        }
      }
    }
    #endregion

    public void CopyToClipboard()
    {
      this.m_ParentComponent.Core.LlRTFCopyToClipboard(this.m_Handle);
    }
    /// <summary>
    /// These calls use m_Handle as it stands, so they reach a native object only after
    /// Handle_Created has run; the enum overload passes the action's integer value.
    /// </summary>
    public void ProhibitAction(int buttonID)
    {
      this.m_ParentComponent.Core.LlRTFEditorProhibitAction(this.m_Handle, buttonID);
    }
    public void ProhibitAction(LlRTFEditorAction action)
    {
      this.m_ParentComponent.Core.LlRTFEditorProhibitAction(this.m_Handle, (int)action);
    }
  }



}
