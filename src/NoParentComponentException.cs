using System;

namespace evrilix.ListLabel14
{
  /// <summary>
  /// Thrown when a control needs a ParentComponent that is not set
  /// </summary>
  public class NoParentComponentException : Exception
  {
    public NoParentComponentException(string message) : base(message)
    {
    }
  }
}
