namespace evrilix.ListLabel14
{
  /// <summary>
  /// The fields of a <see cref="ListLabel"/>, defined in its job with the report engine
  /// </summary>
  public class FieldCollection : VariableCollection
  {
    internal FieldCollection(ListLabel parent) : base(parent, true)
    {
    }
  }
}
