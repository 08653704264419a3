namespace evrilix.ListLabel14
{
  /// <summary>
  /// State of a user defined action in the report Designer
  /// </summary>
  public enum LlActionState
  {
    Enabled = 1,
    Disabled = 2,
    Hidden = 3
  }

  /// <summary>
  /// Built-in actions of the report Designer, by menu id
  /// </summary>
  public enum LlDesignerAction
  {
    FileNew = 57600,
    FileSave = 57603
  }

  /// <summary>
  /// How <see cref="ListLabelDesignerWorkspace.Open"/> treats the project file; shares no bits with <see cref="LlDesignerWorkspaceSaveMode"/>
  /// </summary>
  public enum LlDesignerWorkspaceFileMode
  {
    OpenExisting = 0x01,
    CreateNew = 0x02,
    OpenOrCreate = 0x03
  }

  /// <summary>
  /// What <see cref="ListLabelDesignerWorkspace.Open"/> does with the project that is open; shares no bits with <see cref="LlDesignerWorkspaceFileMode"/>
  /// </summary>
  public enum LlDesignerWorkspaceSaveMode
  {
    Discard = 0x10,
    Save = 0x20
  }

  /// <summary>
  /// Text mode of the RTF content; shares no bits with <see cref="LlRTFContentMode"/>
  /// </summary>
  public enum LlRTFTextMode
  {
    RTF = 0x00,
    Plain = 0x01
  }

  /// <summary>
  /// Content mode of the RTF content; shares no bits with <see cref="LlRTFTextMode"/>
  /// </summary>
  public enum LlRTFContentMode
  {
    Raw = 0x00,
    Evaluated = 0x02
  }

  /// <summary>
  /// Buttons of the RTF editor
  /// </summary>
  public enum LlRTFEditorAction
  {
    Bold = 1,
    Italic = 2,
    Underline = 3,
    InsertExpression = 4
  }

  /// <summary>
  /// Project types
  /// </summary>
  public enum LlProject
  {
    List = 1
  }

  /// <summary>
  /// How the master table of the data source is defined
  /// </summary>
  public enum LlAutoMasterMode
  {
    AsFields = 0,
    AsVariables = 1
  }
}
