namespace evrilix.ListLabel14
{
  /// <summary>
  /// Anchors the ToolboxBitmap lookup: "listlabel14.ListLabel.bmp" is found in this type's namespace
  /// </summary>
  internal class resfinder
  {
  }
}
