/*
 * Gives ListLabelRTFControl a designer that hides a fixed set of inherited Control events, such as
 * mouse, key, focus and validation events, from the design-time event list.
 */
using System.ComponentModel.Design;
using System.Collections;


namespace evrilix.ListLabel14
{
  class RTFControlDesigner : System.Windows.Forms.Design.ControlDesigner
  {
    protected override void PostFilterEvents(IDictionary events)
    {
      // Base filtering runs first, so these removals act on the list it leaves; each name is
      // removed by its event name string.
      base.PostFilterEvents (events);

      events.Remove("BindingContextChanged");
      events.Remove("BackColorChanged");
      events.Remove("BackgroundImageChanged");
      events.Remove("Click");
      events.Remove("CausesValidationChanged");
      events.Remove("ChangeUICues");
      events.Remove("DoubleClick");
      events.Remove("ContextMenuChanged");
      events.Remove("CursorChanged");
      events.Remove("Enter");
      events.Remove("KeyDown");
      events.Remove("KeyPress");
      events.Remove("KeyUp");
      events.Remove("Layout");
      events.Remove("Leave");
      events.Remove("MouseDown");
      events.Remove("MouseEnter");
      events.Remove("MouseHover");
      events.Remove("MouseLeave");
      events.Remove("MouseMove");
      events.Remove("MouseUp");
      events.Remove("Move");
      events.Remove("QueryAccessibilityHelp");
      events.Remove("QueryContinueDrag");
      events.Remove("TextChanged");
      events.Remove("Validated");
      events.Remove("Validating");
    }
  }
}
