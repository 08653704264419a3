/*
 * Builds a window around a ListLabel bound to a one-table DataSet. The window has two designer
 * actions, an expression box, buttons to evaluate or edit that expression and to open the
 * designer, an RTF control and a property grid. Both actions share the component's
 * DesignerWorkspace. Open opens or creates customers.lst in the temp folder after saving the
 * project that is open, and Save stays disabled while no project name is set. Price and Qty are
 * defined only once the form is shown.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using evrilix.ListLabel14;

namespace Example
{
  /// <summary>
  /// A form with a ListLabel over a small DataSet, its RTF control, an action's properties,
  /// an expression box and the report designer
  /// </summary>
  class MainForm : Form
  {
    private ListLabel ll = new ListLabel();
    private TextBox expression = new TextBox { Text = "Price * Qty + 1", Dock = DockStyle.Top };
    private Label result = new Label { Dock = DockStyle.Top };

    public MainForm()
    {
      Text = "evrilix.ListLabel14 example";
      Width = 640;
      Height = 400;
      DataSet data = new DataSet();
      DataTable customers = data.Tables.Add("Customers");
      customers.Columns.Add("Name", typeof(string));
      customers.Columns.Add("Balance", typeof(decimal));
      customers.Rows.Add("Ada", 12.5m);
      ll.DataSource = data;
      // DataMember picks the Customers table by the name given to Tables.Add.
      ll.DataMember = "Customers";

      ListLabelDesignerWorkspace workspace = ll.DesignerWorkspace;
      DesignerAction open = new DesignerAction { MenuText = "Open customers", TooltipText = "Opens customers.lst", IconId = 5, ShortcutKeys = Keys.Control | Keys.O };
      open.ExecuteAction += (sender, e) =>
      {
        workspace.Caption = "Customers report";
        bool opened = workspace.Open(Path.Combine(Path.GetTempPath(), "customers.lst"), LlDesignerWorkspaceFileMode.OpenOrCreate, LlDesignerWorkspaceSaveMode.Save);
        Console.WriteLine("Open customers: " + opened);
      };
      DesignerAction save = new DesignerAction { MenuText = "Save customers" };
      // The handler overrides the Enabled state the component passes in, and Disabled goes back to
      // the engine as 2.
      save.GetActionState += (sender, e) => e.ActionState = workspace.ProjectName == "" ? LlActionState.Disabled : LlActionState.Enabled;
      save.ExecuteAction += (sender, e) =>
      {
        workspace.Save();
        Console.WriteLine("Saved " + workspace.ProjectName + " (" + workspace.Caption + ")");
      };
      // Design gives these menu ids in list order, 10000 for open and 10001 for save, and
      // OnNotification finds each action by that id.
      ll.DesignerActions.AddRange(new DesignerAction[] { open, save });

      FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
      buttons.Controls.Add(NewButton("Evaluate", delegate
      {
        try
        {
          using(ExpressionEvaluator evaluator = new ExpressionEvaluator(ll))
          {
            result.Text = "= " + evaluator.Evaluate(expression.Text);
          }
        }
        catch(ArgumentException error)
        {
          result.Text = error.Message;
        }
      }));
      buttons.Controls.Add(NewButton("Edit", delegate
      {
        using(ExpressionEvaluator evaluator = new ExpressionEvaluator(ll))
        {
          expression.Text = evaluator.EditExpression(expression.Text, "Expression");
        }
      }));
      buttons.Controls.Add(NewButton("Design", delegate { ll.Design(); }));

      // Docked controls are laid out from the last one added. So expression ends on top, then
      // buttons, then result, and the RTF control fills what is left.
      Controls.Add(new ListLabelRTFControl { ParentComponent = ll, Content = @"{\rtf1 Dear {\b customer}}", Dock = DockStyle.Fill });
      Controls.Add(new PropertyGrid { SelectedObject = open, Dock = DockStyle.Right, Width = 260 });
      Controls.Add(result);
      Controls.Add(buttons);
      Controls.Add(expression);
      // The RTF control defines the data source's columns when it is shown, and clears the variables.
      Shown += delegate
      {
        ll.Variables.Add("Price", 2.5);
        ll.Variables.Add("Qty", 4);
      };
    }

    private static Button NewButton(string text, EventHandler click)
    {
      Button button = new Button { Text = text };
      button.Click += click;
      return button;
    }

    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
      // The engine job is closed only after base.Dispose has disposed the child controls.
      ll.Dispose();
    }

    [STAThread]
    static void Main()
    {
      Application.Run(new MainForm());
    }
  }
}
