/*
 * Exercises design-time support: the icon ID editor paints a value and, through a stub editor
 * service, returns the index picked in its dropdown list. It also checks that a design surface
 * hides some events of the RTF control, that both toolbox bitmaps load at 16x16, and that
 * DesignerActionCollection keeps its items typed and in order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Xunit;

namespace evrilix.ListLabel14.Tests
{
  public class DesignTimeTests
  {
    /// <summary>
    /// Stub that returns itself for any service type, so the editor's lookup of the editor service
    /// finds this object; DropDownControl records the list's item count and selects index 7 at once
    /// instead of waiting for a user.
    /// </summary>
    private class PickingEditorService : IServiceProvider, IWindowsFormsEditorService
    {
      public int ItemCount;

      public object GetService(Type serviceType)
      {
        return this;
      }

      public void DropDownControl(Control control)
      {
        ListBox list = (ListBox)control;
        ItemCount = list.Items.Count;
        // This selection is the value EditValue is expected to return, 7, in place of the incoming
        // 3.
        list.SelectedIndex = 7;
      }

      public void CloseDropDown()
      {
      }

      public DialogResult ShowDialog(Form dialog)
      {
        return DialogResult.None;
      }
    }

    [Fact]
    public void IconIdEditorPaintsTheIconAndPicksFromTheToolkitIcons()
    {
      IconIdEditor editor = new IconIdEditor();
      PickingEditorService service = new PickingEditorService();
      using(Bitmap bitmap = new Bitmap(40, 20))
      using(Graphics graphics = Graphics.FromImage(bitmap))
      {
        // Paints value 3 into a 20x16 area of a 40x20 bitmap with a null context; the test only
        // requires that this does not throw.
        editor.PaintValue(new PaintValueEventArgs(null, 3, graphics, new Rectangle(0, 0, 20, 16)));
      }
      Assert.Equal(7, editor.EditValue(null, service, 3));
      // The dropdown list is expected to offer 40 entries.
      Assert.Equal(40, service.ItemCount);
    }

    [Fact]
    public void DesignerHostHidesTheEventsTheDesignerRemoves()
    {
      using(DesignSurface surface = new DesignSurface(typeof(Form)))
      {
        IDesignerHost host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
        // Creating the component through the designer host sites it, which lets its designer
        // filter the events TypeDescriptor reports.
        EventDescriptorCollection events = TypeDescriptor.GetEvents(host.CreateComponent(typeof(ListLabelRTFControl)));
        Assert.Null(events["Click"]);
        Assert.Null(events["KeyDown"]);
        // Resize must survive, so only chosen events are removed, not all of them.
        Assert.NotNull(events["Resize"]);
      }
    }

    [Fact]
    public void ToolboxBitmapsAreFound()
    {
      foreach(Type type in new Type[] { typeof(DesignerAction), typeof(ListLabelRTFControl) })
      {
        ToolboxBitmapAttribute attribute = (ToolboxBitmapAttribute)TypeDescriptor.GetAttributes(type)[typeof(ToolboxBitmapAttribute)];
        Assert.Equal(new Size(16, 16), attribute.GetImage(type).Size);
      }
    }

    [Fact]
    public void DesignerActionCollectionIsTypedAndOrdered()
    {
      DesignerAction first = new DesignerAction(), second = new DesignerAction(), third = new DesignerAction();
      DesignerActionCollection some = new DesignerActionCollection();
      some.AddRange(new DesignerAction[] { first, third });
      some.Insert(1, second);
      DesignerActionCollection actions = new DesignerActionCollection();
      // AddRange from another collection takes its items in order, first, second, third, so
      // removing third leaves first and second.
      actions.AddRange(some);
      actions.Remove(third);

      List<DesignerAction> seen = new List<DesignerAction>();
      foreach(DesignerAction action in actions)
      {
        seen.Add(action);
      }
      Assert.Equal(new DesignerAction[] { first, second }, seen);
      Assert.Equal(1, actions.IndexOf(second));
      Assert.False(actions.Contains(third));
      DesignerAction[] copy = new DesignerAction[3];
      // Copying at offset 1 into three slots puts first in copy[1] and second in copy[2], and
      // leaves copy[0] null.
      actions.CopyTo(copy, 1);
      Assert.Same(second, copy[2]);
      Assert.Same(first, actions[0]);
    }
  }
}
