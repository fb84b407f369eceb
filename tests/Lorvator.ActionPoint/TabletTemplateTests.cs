using System.IO;
using Lorvator.ActionPoint.Tablet;
using Xunit;

namespace Tests.ActionPointServices
{
    public class TabletTemplateTests
    {
        [Fact]
        public void SoftKeyListLoadsFromTemplateFile()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".qmp");
            File.WriteAllText(file,
                "<LorvatorMapping><Applications><Application Default=\"1\"><AppInfo><FriendlyName>Word</FriendlyName><ProcessName>WINWORD</ProcessName></AppInfo>" +
                "<Mappings><Map Key=\"A\" SoftKey=\"3\"><Action>^c</Action><ActionName>Copy</ActionName><ActionType>Keystroke: CTRL + </ActionType><Active>true</Active><Image></Image>" +
                "<Actions><Action><Action>notepad.exe</Action><ActionName>Notes</ActionName><ActionType>Open Application</ActionType></Action></Actions></Map></Mappings></Application></Applications></LorvatorMapping>");
            try
            {
                TemplateFile template = new TemplateFile(file);
                Assert.True(template.Initialized);
                ActionItem item = template.Applications["winword"].ActionItem(3);
                Assert.Equal(SoftkeyActions.Keystroke_CTRL, item.ActionType);
                Assert.Equal("^c", item.Action);
                Assert.Equal(SoftkeyActions.OpenApplication, item.ListItems[0].ActionType);
                Assert.Same(template.Applications.Default, template.Applications["excel"]);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
