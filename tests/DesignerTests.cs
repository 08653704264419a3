/*
 * Runs the designer with two registered actions and checks that only the action whose state is not
 * Disabled executes. The executed handler renames the caption and opens a project file through the
 * workspace.
 */
using System.IO;
using Xunit;

namespace evrilix.ListLabel14.Tests
{
  public class DesignerTests
  {
    [Fact]
    public void DesignExecutesEnabledActionsThatUseTheWorkspace()
    {
      // A random name in the temp folder ensures the file is absent when OpenExisting is tried.
      string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
      string projectName = null, caption = null;
      bool openedMissing = true, disabledExecuted = false;
      using(ListLabel ll = new ListLabel())
      {
        ListLabelDesignerWorkspace workspace = ll.DesignerWorkspace;
        DesignerAction enabled = new DesignerAction();
        enabled.ExecuteAction += (sender, e) =>
        {
          workspace.Caption = "Orders";
          // OpenExisting on the absent file is expected to return false; the OpenOrCreate call
          // after it creates the file, which File.Exists confirms once Design returns.
          openedMissing = workspace.Open(file, LlDesignerWorkspaceFileMode.OpenExisting, LlDesignerWorkspaceSaveMode.Discard);
          workspace.Open(file, LlDesignerWorkspaceFileMode.OpenOrCreate, LlDesignerWorkspaceSaveMode.Discard);
          projectName = workspace.ProjectName;
          caption = workspace.Caption;
        };
        DesignerAction disabled = new DesignerAction();
        // Marking this action Disabled must keep its ExecuteAction handler from running, even
        // though it is added first.
        disabled.GetActionState += (sender, e) => e.ActionState = LlActionState.Disabled;
        disabled.ExecuteAction += (sender, e) => disabledExecuted = true;
        ll.DesignerActions.Add(disabled);
        ll.DesignerActions.Add(enabled);

        ll.Design();
      }
      Assert.Equal(file, projectName);
      Assert.Equal("Orders", caption);
      Assert.True(File.Exists(file));
      Assert.False(openedMissing);
      Assert.False(disabledExecuted);
      File.Delete(file);
    }
  }
}
