using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace XmlFormManager.Tests
{
    // The designer window's start and open paths; their messages are answered as a user would.
    public class WindowTests
    {
        [Fact]
        public void AFileWithoutAFormIsRefusedAndAFailedStartGivesANewForm()
        {
            string noForm = Path.GetTempFileName();
            string saved = Path.GetTempFileName();
            File.WriteAllText(noForm, "<definition name='NoForm'><graphics /></definition>");
            using (Timer answer = new Timer { Interval = 300 })
            {
                int messages = 0;
                answer.Tick += (s, e) => { foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray()) { box.Close(); messages++; } };
                answer.Start();
                // started by the test runner, whose first argument is an assembly, not a form file
                using (FormDesignerForm window = new FormDesignerForm())
                {
                    int before = messages;
                    window.LoadFile(noForm);
                    Assert.Equal(before + 1, messages);
                    typeof(FormDesignerForm).GetMethod("SaveForm", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(window, new object[] { saved });
                }
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(saved);
            Assert.Equal("form", doc.DocumentElement.Name);
            Assert.Equal("Untitled", doc.DocumentElement.GetAttribute("name"));
        }
    }
}
