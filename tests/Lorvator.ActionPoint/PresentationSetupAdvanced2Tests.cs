using System.Windows.Forms;
using Lorvator.ActionPoint.Forms;
using Xunit;

namespace Tests.ActionPoint
{
    public class PresentationSetupAdvanced2Tests
    {
        [Fact]
        public void CancelPutsBackTheValuesTheDialogOpenedWith()
        {
            using (var dlg = new PresentationSetupAdvanced2())
            {
                dlg.AllowSkippedQuestions = true;
                dlg.Show();
                dlg.AllowSkippedQuestions = false;
                dlg.TurnOffRemotes = true;
                ((Button)dlg.Controls.Find("radButtonCancel", true)[0]).PerformClick();
                Assert.True(dlg.AllowSkippedQuestions);
                Assert.False(dlg.TurnOffRemotes);
            }
        }
    }
}
