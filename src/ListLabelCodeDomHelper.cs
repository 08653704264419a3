using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Collections;
using System.CodeDom;

namespace evrilix.ListLabel14
{
 
	/// <summary>
	/// Static helpers that append CodeDom statements to generated methods so report objects can be
	/// rebuilt from code.
	/// </summary>
	internal class ListLabelCodeDomHelper
	{
    /// <summary>
    /// Add a stringkey stringvalue option to the passed method
    /// </summary>
    internal static void AddOption(CodeMemberMethod method, String prefix, String key, String value)
    {
      /* Add: ... parentcomponent.Core.LlSetOption(key, value);*/
      System.CodeDom.CodeExpression[] CodeExpressionOptionValue= new System.CodeDom.CodeExpression[]{
																																				 new System.CodeDom.CodeArgumentReferenceExpression(key),
																																				 new System.CodeDom.CodeSnippetExpression(value)                                                        };
      // The call target is the snippet text prefix + ".ParentComponent.Core", written as it is; with prefix
      // "this" it reads this.ParentComponent.Core.LlSetOption(key, value).
      System.CodeDom.CodeMethodInvokeExpression SetOptionExpression = new System.CodeDom.CodeMethodInvokeExpression(
        new System.CodeDom.CodeSnippetExpression(prefix + ".ParentComponent.Core"), "LlSetOption", CodeExpressionOptionValue);
      method.Statements.Add(SetOptionExpression);
    }

    /// <summary>
    /// Returns the object name from the Hashtable for a given ObjectId
    /// </summary>
    /// <param name="ht">Reference to a hashtable containing object names as keys and ObjectIds as values</param>
    /// <param name="objectID">The ObjectId to resolve</param>
    /// <returns>The object name, or null if the ObjectId was not found</returns>
    internal static object GetObjectNameFromID(ref Hashtable ht, Object objectID)
    {
      Object objResult = null;
      // This is a linear scan comparing ToString() forms, so an int ID 5 matches a stored "5"; the
      // first match in hashtable order wins when IDs repeat.
      foreach(DictionaryEntry dic in ht)
      {
        // A null objectID throws here, and so does a null value stored in the table.
        if(objectID.ToString() == dic.Value.ToString())
        {
          objResult = dic.Key;
          break;
        }
      }
      return objResult;
    }
    /// <summary>
    /// return an objectid from the Hashtable for a given ObjectName
    /// </summary>
    /// <param name="ht">Hashtable containing ObjectIds as values and Object names as keys</param>
    /// <param name="objectName">The Object name to resolve</param>
    /// <returns>The ObjectId as Int32</returns>
    internal static object GetIDfromObjectName(ref Hashtable ht, Object objectName)
    {
      Object objResult = null;
      // A null table yields null instead of throwing; a missing key also yields null, because the
      // Hashtable indexer returns null for absent keys.
      if(ht != null)
      {
        objResult = ht[objectName];
      }
      return objResult;
    }
    internal static void WriteLinkToMethod(CodeMemberMethod method, Object parentObjectName, Object linkToObjectName, int linkMode)
    {
      // The link target is referenced as a variable by name, so it must match a name produced
      // earlier by GetObjectName.
      System.CodeDom.CodeExpression[] CodeExpressionLinkTo = new System.CodeDom.CodeExpression[]{
                                                          new System.CodeDom.CodeVariableReferenceExpression(linkToObjectName.ToString()),
                                                          new System.CodeDom.CodePrimitiveExpression(linkMode)
                                                         };
      // This emits parentObjectName.LinkTo(linkToObjectName, linkMode) as a standalone statement.
      System.CodeDom.CodeMethodInvokeExpression LinkToExpression = new System.CodeDom.CodeMethodInvokeExpression(
                                                              new System.CodeDom.CodeTypeReferenceExpression(parentObjectName.ToString()),
                                                              "LinkTo",
                                                              CodeExpressionLinkTo);
      method.Statements.Add(LinkToExpression);
    }
    /// <summary>
    /// Returns the code generated Object name for the passed Object
    /// and store the object name in the Hashtable.
    /// </summary>
    /// <param name="obj">Object where to get the object name from</param>
    /// <param name="objectNames">CreateNewObjectname ? Hashtable to be used to store created objectnames : Hashtable to resolve existing objectnames</param>
    /// <param name="CreateNewObjectName">Create a new objectname (true) or get an existing oen from the Hashtable.</param>
    /// <returns>If CreateNewObjectName == true : The objectname (with counter appendix) created by this function.
    /// If CreateNewObjectName == false : The object name found in the Hashtable.</returns>
    internal static string GetObjectName(Object obj, ref Hashtable objectNames, bool CreateNewObjectName)
    {
      // A null table is replaced, and because the parameter is passed by ref, the caller receives
      // the new table.
      if(objectNames == null)
      {
        objectNames = new Hashtable();
      }

      int objId = -1;

	    // The ID is taken only from objects that are both a DOM item and a DOM object base; all
	    // others are stored with ID -1.
	    if(obj is evrilix.ListLabel14.Dom.ListLabelDomItem && obj is evrilix.ListLabel14.Dom.ListLabelDomObjectBase)
      {
        objId = ((evrilix.ListLabel14.Dom.ListLabelDomObjectBase)obj).Id;
      }

      string objFullName = obj.ToString();
      // LastIndexOf returns -1 when there is no dot, so startIndex becomes 0 and the whole string
      // is kept; "A.B.Text" becomes "objText".
      int startIndex = objFullName.LastIndexOf(".") + 1;
      string newObjectName = "obj" + objFullName.Substring(startIndex, objFullName.Length - startIndex);
      if(CreateNewObjectName)
      {
	      // The suffix is 1 plus the number of keys that contain the base name. With "objText" and
	      // "objText2" present, the new name is "objText3".
	      if(objectNames.ContainsKey(newObjectName))
	      {
		      int i = 1;
		      foreach(DictionaryEntry de in objectNames)
          {
            // This is a substring test, so "objTextBox" also counts toward the suffix of
            // "objText".
            if(de.Key.ToString().IndexOf(newObjectName) != -1)
            {
              i++;
            }
          }
	        newObjectName = newObjectName + i.ToString();
	      }
      // Add throws if the suffixed name is already a key, for example after entries have been
      // removed from the table.
      objectNames.Add(newObjectName, objId);
      }
      else if(objId != -1)
      {
        // An object with an ID is resolved through the table, so a suffixed name is found too; an
        // ID that is not there keeps the base name.
        newObjectName = (GetObjectNameFromID(ref objectNames, objId) ?? newObjectName).ToString();
      }

      return newObjectName;
    }
    /// <summary>
    /// Adds an assignment of the given value to the property of the named object
    /// </summary>
    /// <param name="mtd">method the assignment is added to</param>
    /// <param name="p">the property to assign</param>
    /// <param name="value">value to assign</param>
    /// <param name="objectname">name of the object holding the property</param>
    /// <returns>true if the assignment was added</returns>
    internal static bool WriteValue(CodeMemberMethod mtd , PropertyInfo p, Object value, string objectname)
    {
      if(p.CanRead == false || value == null)
      {
        return false;
      }

      // The name test requires a match position greater than 0, so a full type name that starts
      // with "LlProjectParameterFlag" would not match.
      if(p.PropertyType.FullName.IndexOf("LlProjectParameterFlag") > 0 )
      {
        int flag = 0;
        try
        {
          // A value that cannot be parsed leaves flag at 0, and the assignment is still written.
          flag = System.Convert.ToInt32(value.ToString());
        }
        catch(System.FormatException)
        {}
        // Any value with bit 4 set is skipped and produces no assignment.
        if((flag & 4) == 4)
        {
          return false;
        }
      }

      string propertyName = p.Name;
      CodePropertyReferenceExpression CodePropertyRef = new CodePropertyReferenceExpression(new CodeVariableReferenceExpression(objectname), propertyName);
      CodeAssignStatement AssignStatement = null;


      // Only direct enum types are recognised here; value.GetType().BaseType is System.Enum only
      // for enums.
      if(value.GetType().BaseType.FullName == "System.Enum")
      {
        System.CodeDom.CodeExpression enumMember = null;
        System.CodeDom.CodeExpression enumExpression = null;
        // A flags enum's ToString gives "A, B", which becomes Type.A | Type.B; each part is
        // trimmed to drop the space after the comma.
        foreach(string subValueUntrimmed in value.ToString().Split(','))
        {
          enumMember = new CodeFieldReferenceExpression(new CodeTypeReferenceExpression(value.GetType().FullName), subValueUntrimmed.Trim());
          if(enumExpression == null)
          {
            enumExpression = enumMember;
          }
          else
          {
            enumExpression =  new CodeBinaryOperatorExpression(enumExpression, CodeBinaryOperatorType.BitwiseOr, enumMember);
          }
        }
        AssignStatement = new CodeAssignStatement(CodePropertyRef, enumExpression);
      }
      else if(p.PropertyType.FullName == "System.Drawing.Color")
      {
        // The colour is written as one signed ARGB int, so opaque white becomes
        // Color.FromArgb(-1), and named or system colours lose their name.
        Color col = (Color)value;
        int iCol = col.ToArgb();
        AssignStatement = new CodeAssignStatement(CodePropertyRef, new CodeSnippetExpression(string.Format("System.Drawing.Color.FromArgb({0})", iCol)));
      }
      else
      {
        // CodePrimitiveExpression only supports primitives and strings; any other type fails when
        // the code is generated.
        AssignStatement = new CodeAssignStatement(CodePropertyRef, new CodePrimitiveExpression(value));
      }
      mtd.Statements.Add(AssignStatement);
      return true;
    }
    /// <summary>
    /// Adds an assignment of one expression to another
    /// </summary>
    /// <param name="mtd">method the assignment is added to</param>
    /// <param name="left">target of the assignment</param>
    /// <param name="right">value to assign</param>
    /// <returns>true if the assignment was added</returns>
    internal static bool WriteValue(CodeMemberMethod mtd, CodeExpression left, CodeExpression right)
    {
      if(left == null)
      {
        return false;
      }
      if(right == null)
      {
        return false;
      }
      CodeAssignStatement AssignStatement = new CodeAssignStatement(left, right);
      mtd.Statements.Add(AssignStatement);
      return true;
    }

    /// <summary>
    /// Creates a variable declaration statemet for a given type and assigns a value.
    /// </summary>
    /// <param name="DataType">Var type to decare</param>
    /// <param name="Name">Var name</param>
    /// <param name="proName">Name of the property passed as first constructor argument</param>
    /// <param name="collection">Further constructor arguments</param>
    /// <returns>The ready configured variable declaration SCC object.</returns>
    internal static CodeVariableDeclarationStatement DeclareVariables(String DataType, String Name, string proName,
      System.CodeDom.CodeExpressionCollection collection)
    {
		  // Builds a statement of the form "DataType Name = new DataType(<proName property>,
		  // args...)".
		  CodeTypeReference refType = new CodeTypeReference(DataType);
      CodeVariableDeclarationStatement CodeVariableDeclaration = new CodeVariableDeclarationStatement(refType, Name);

      // The property reference has no target object, so it renders as the bare property name.
      CodePropertyReferenceExpression proProp = new CodePropertyReferenceExpression();
      CodeObjectCreateExpression CodeObjectCreateExpressionFoundVar = new CodeObjectCreateExpression(refType, new System.CodeDom.CodeExpression[] {proProp});

      // The name is set after the reference is placed in the argument array; this works because
      // the array holds the same object.
      proProp.PropertyName = proName;

      if(collection != null)
      {
        foreach(CodeExpression n in collection)
        {
          CodeObjectCreateExpressionFoundVar.Parameters.Add(n);
        }
      }

      CodeObjectCreateExpressionFoundVar.CreateType = refType;
      CodeVariableDeclaration.InitExpression = CodeObjectCreateExpressionFoundVar;

      return CodeVariableDeclaration;
    }
    /// <summary>
    /// Creates a variable declaration statemet for a given type and assigns a value.
    /// </summary>
    /// <param name="DataType">Var type to decare</param>
    /// <param name="Name">Var name</param>
    /// <param name="collection">Constructor arguments</param>
    /// <returns>The ready configured variable declaration SCC object.</returns>
    internal static CodeVariableDeclarationStatement DeclareVariables(String DataType, String Name, System.CodeDom.CodeExpressionCollection collection)
    {
		  CodeTypeReference refType = new CodeTypeReference(DataType);
      CodeVariableDeclarationStatement CodeVariableDeclaration = new CodeVariableDeclarationStatement(refType, Name);

      // Same as the overload above but without a leading property argument; a null collection
      // gives a parameterless constructor call.
      CodeObjectCreateExpression CodeObjectCreateExpressionFoundVar = new CodeObjectCreateExpression(refType);
      if(collection != null)
      {
        foreach(CodeExpression n in collection)
        {
          CodeObjectCreateExpressionFoundVar.Parameters.Add(n);
        }
      }

      CodeObjectCreateExpressionFoundVar.CreateType = refType;
      CodeVariableDeclaration.InitExpression = CodeObjectCreateExpressionFoundVar;

      return CodeVariableDeclaration;
    }


	}
}
