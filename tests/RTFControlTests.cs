/*
 * Hosts ListLabelRTFControl on a shown form and checks that it passes its RTF content through and
 * converts it to plain text when TextMode changes. Once shown with a ListLabel parent, the control
 * defines the fields of the parent's data member or data table, so expressions over them evaluate.
 * Without a parent, showing the control raises NoParentComponentException through the
 * application's thread-exception event.
 */
using System;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace evrilix.ListLabel14.Tests
{
  public class RTFControlTests
  {
    [Fact]
    public void ControlOnAFormHandsOnContentAndDefinesTheDataMember()
    {
      DataSet data = new DataSet();
      data.Tables.Add("Customers").Columns.Add("Name", typeof(string));
      data.Tables.Add("Orders").Columns.Add("Amount", typeof(decimal));
      using(ListLabel ll = new ListLabel())
      using(Form form = new Form())
      {
        ll.DataSource = data;
        ll.DataMember = "Orders";
        ListLabelRTFControl control = new ListLabelRTFControl();
        control.ParentComponent = ll;
        // The escaped braces are literal text, so plain mode drops the bold markup and unescapes
        // them to give "Hello {world}".
        control.Content = @"{\rtf1 {\b Hello} \{world\}}";
        form.Controls.Add(control);
        form.Show();

        Assert.Equal(@"{\rtf1 {\b Hello} \{world\}}", control.Content);
        control.TextMode = LlRTFTextMode.Plain;
        Assert.Equal("Hello {world}", control.Content);
        // The empty Orders table still defines Orders.Amount, which evaluates to 0.0; Customers is
        // not the data member, so its field stays unknown and throws.
        Assert.Equal(0.0, ll.EvaluateExpression("Orders.Amount + 0", true));
        Assert.Throws<ArgumentException>(() => ll.EvaluateExpression("Customers.Name", true));
      }
    }

    [Fact]
    public void ControlDefinesTheColumnsOfADataTable()
    {
      DataTable orders = new DataTable("Orders");
      orders.Columns.Add("Amount", typeof(decimal));
      using(ListLabel ll = new ListLabel())
      using(Form form = new Form())
      {
        ll.DataSource = orders;
        form.Controls.Add(new ListLabelRTFControl { ParentComponent = ll });
        form.Show();

        Assert.Equal(0.0, ll.EvaluateExpression("Orders.Amount + 0", true));
      }
    }

    [Fact]
    public void ShowingWithoutParentComponentRaisesNoParentComponentException()
    {
      Exception raised = null;
      // The exception arises during the form's message handling rather than from Show, so it is
      // captured through this handler and unhooked in finally.
      ThreadExceptionEventHandler handler = (sender, e) => raised = e.Exception;
      Application.ThreadException += handler;
      try
      {
        using(Form form = new Form())
        {
          form.Controls.Add(new ListLabelRTFControl());
          form.Show();
        }
      }
      finally
      {
        Application.ThreadException -= handler;
      }
      Assert.IsType<NoParentComponentException>(raised);
    }
  }
}
