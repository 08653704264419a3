/*
 * Edits an integer icon ID in the property grid with a drop-down list of the native library's
 * internal bitmaps, and paints the current icon next to the value. EditValue fills an owner-drawn
 * ListBox with the indices from zero to the bitmap count minus one and shows it through the editor
 * service. It returns the chosen index, or the old value if nothing was chosen. Both the grid
 * preview and the list items are drawn by DrawCtlIcon, which paints into the Graphics' native
 * device context between CtlJobOpen and CtlJobClose.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.InteropServices;

namespace evrilix.ListLabel14
{
	/// <summary>
	/// Summary description for IconIdEditor.
	/// </summary>
  public class IconIdEditor : UITypeEditor
  {
    private System.Windows.Forms.ListBox control;
    private System.Windows.Forms.Design.IWindowsFormsEditorService editorService;


    #region dllimports
    [DllImport("cmct14.dll", ExactSpelling = true)] extern static uint CtlGetInternalBitmapCount();
    [DllImport("cmct14.dll", ExactSpelling = true)] extern static void CtlPaintPushButtonBMP(IntPtr hDC, int nBitmap, int nState, IntPtr pRC, [MarshalAs(UnmanagedType.Bool)] bool center);
    [DllImport("cmct14.dll", ExactSpelling = true)] extern static void CtlJobOpen();
    [DllImport("cmct14.dll", ExactSpelling = true)] extern static void CtlJobClose();
    #endregion
    public override bool GetPaintValueSupported(ITypeDescriptorContext context)
    {
		  return true;
    }

    public override void PaintValue(PaintValueEventArgs e)
    {
      // e.Value is unboxed as an int. Because drawing goes through a native device context, the
      // Graphics transform offsets are added by hand, along with a 2 pixel left margin.
      DrawCtlIcon((int)e.Value,
        e.Graphics,
        new Point(e.Bounds.Left + 2 +  (int)e.Graphics.Transform.OffsetX, e.Bounds.Top + (int)e.Graphics.Transform.OffsetY));
    }

    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
        return UITypeEditorEditStyle.DropDown;
    }

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      if (provider != null)
      {
        // The service is kept in a field because ListItemSelected needs it to close the drop-down.
        editorService = provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService)) as System.Windows.Forms.Design.IWindowsFormsEditorService;
      }

      if (editorService == null)
      {
        return value;
      }

      control = new System.Windows.Forms.ListBox();
      PrepareListBox(control, value);
      // DropDownControl returns only after the drop-down has been closed, either by a selection or
      // by the user.
      editorService.DropDownControl(control);

      // If nothing is selected, the value is kept; the list is disposed once the drop-down is closed.
      if (control.SelectedItem != null)
      {
        value = control.SelectedItem;
      }
      control.Dispose();
      return value;
    }

    protected void PrepareListBox(ListBox listBox, Object value)
    {
      listBox.SelectionMode = SelectionMode.One;
      CtlJobOpen();
      for(int i = 0; i < CtlGetInternalBitmapCount(); i++)
      {
        listBox.Items.Add(i);
      }
      // The current value is selected before the SelectedValueChanged handler is attached, so
      // preselecting it does not close the drop-down straight away.
      listBox.SelectedItem = value;

      listBox.Height = 334;
      listBox.BorderStyle = BorderStyle.None;

      listBox.DrawMode = DrawMode.OwnerDrawVariable;
      listBox.SelectedValueChanged += new System.EventHandler (this.ListItemSelected);
      listBox.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler (this.ListMeasureItem);
      listBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler (this.ListDrawItem);
      CtlJobClose();
    }

    private void ListItemSelected(object sender, System.EventArgs e)
    {
        editorService.CloseDropDown();
    }

    private void ListMeasureItem(object sender, System.Windows.Forms.MeasureItemEventArgs e)
    {
        // A height of 22 pixels fits the 18 by 22 button-face strip and the 16 by 15 icon that
        // ListDrawItem draws 4 pixels down.
        e.ItemHeight = 22;
    }

    private void ListDrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
    {
      e.DrawBackground();
      e.DrawFocusRectangle();

      e.Graphics.FillRectangle(SystemBrushes.ButtonFace, new Rectangle(e.Bounds.Left, e.Bounds.Top, 18, 22));
      DrawCtlIcon(e.Index, e.Graphics, new Point(e.Bounds.Left + 1, e.Bounds.Top + 4));
      // The index text starts 20 pixels in, just past the 18 pixel strip that holds the icon.
      e.Graphics.DrawString(e.Index.ToString() , e.Font, Brushes.Black, new PointF(e.Bounds.Left + 20, e.Bounds.Top + 4));
    }

    private void DrawCtlIcon(int iconId, System.Drawing.Graphics graphics, System.Drawing.Point point)
    {
      Rectangle r = new Rectangle(point, new Size(16,15));
      IntPtr nativeRect = Marshal.AllocHGlobal(16);
      IntPtr hdc = graphics.GetHdc();

      Marshal.StructureToPtr((RECT)r, nativeRect, false);
      CtlJobOpen();
      CtlPaintPushButtonBMP(hdc, iconId, 0, nativeRect, true);
      // The device context is released before CtlJobClose, and the native rectangle memory is
      // freed last.
      graphics.ReleaseHdc(hdc);
      CtlJobClose();
      Marshal.FreeHGlobal(nativeRect);
    }
  }
}
