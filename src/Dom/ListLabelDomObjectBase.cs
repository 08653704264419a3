namespace evrilix.ListLabel14.Dom
{
  /// <summary>
  /// An object of a report's object model, with its id
  /// </summary>
  public class ListLabelDomObjectBase : ListLabelDomItem
  {
    protected int internalId;

    /// <summary>
    /// Id of the object
    /// </summary>
    public int Id
    {
      get
      {
        return internalId;
      }
      set
      {
        internalId = value;
      }
    }
  }
}
