/*
 * Carries an LlActionState to a GetActionState handler. The constructor sets the starting state,
 * and the handler may overwrite ActionState.
 */
using System;

namespace evrilix.ListLabel14
{
	/// <summary>
	/// Summary description for GetActionStateEventArgs.
	/// </summary>
	public class GetActionStateEventArgs : EventArgs
  {
    private LlActionState internalState;
    public GetActionStateEventArgs(LlActionState state)
    {
      ActionState = state;
    }
    public LlActionState ActionState
    {
      get
      {
        return internalState;
      }
      set
      {
        internalState = value;
      }
    }
  }
}
