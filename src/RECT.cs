/*
 * Lays out four 32-bit ints in declaration order to match the native RECT, and converts a
 * Rectangle by its edges: Right is Left plus Width, so (10,20) sized 30x40 gives 10, 20, 40, 60.
 */
using System.Drawing;
using System.Runtime.InteropServices;

namespace evrilix.ListLabel14
{
  /// <summary>
  /// The native rectangle: four 32-bit ints
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  internal struct RECT
  {
    public int left;
    public int top;
    public int right;
    public int bottom;

    public static explicit operator RECT(Rectangle rectangle)
    {
      RECT rect;
      rect.left = rectangle.Left;
      rect.top = rectangle.Top;
      rect.right = rectangle.Right;
      rect.bottom = rectangle.Bottom;
      return rect;
    }
  }
}
