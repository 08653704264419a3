using System;
using System.Collections;
using System.Globalization;

namespace evrilix.ListLabel14
{
  /// <summary>
  /// The variables of a <see cref="ListLabel"/>, defined in its job with the report engine
  /// </summary>
  public class VariableCollection
  {
    protected ListLabel internalParent;
    protected bool internalAsFields;

    internal VariableCollection(ListLabel parent, bool asFields)
    {
      internalParent = parent;
      internalAsFields = asFields;
    }

    /// <summary>
    /// Defines an element; its content and type come from the value
    /// </summary>
    public void Add(string name, object value)
    {
      Define(name, Convert.ToString(value, CultureInfo.InvariantCulture), value == null ? typeof(string) : value.GetType());
    }

    /// <summary>
    /// Defines an element for each entry of the dictionary
    /// </summary>
    public void AddFromDictionary(IDictionary dictionary)
    {
      foreach(DictionaryEntry entry in dictionary)
      {
        Add(entry.Key.ToString(), entry.Value);
      }
    }

    /// <summary>
    /// Removes all elements from the engine
    /// </summary>
    public void Clear()
    {
      if(internalAsFields)
      {
        internalParent.Core.LlDefineFieldStart();
      }
      else
      {
        internalParent.Core.LlDefineVariableStart();
      }
    }

    /// <summary>
    /// Defines an element whose engine type follows the .NET type: boolean, number or text
    /// </summary>
    internal void Define(string name, string content, Type type)
    {
      TypeCode code = Type.GetTypeCode(type);
      int llType = code == TypeCode.Boolean ? LlCore.LL_TYPE_BOOLEAN
        : (code >= TypeCode.SByte && code <= TypeCode.Decimal) ? LlCore.LL_TYPE_NUMERIC
        : LlCore.LL_TYPE_TEXT;
      if(internalAsFields)
      {
        internalParent.Core.LlDefineFieldExt(name, content, llType);
      }
      else
      {
        internalParent.Core.LlDefineVariableExt(name, content, llType);
      }
    }
  }
}
