namespace evrilix.ListLabel14.Dom
{
  /// <summary>
  /// An item of a report's object model
  /// </summary>
  public class ListLabelDomItem
  {
  }
}
