/*
 * Checks that the window's settings survive a restart. The first RunningForm changes them and
 * closes with KeepSettings set; the second, built with loadSettings, must show them. The order
 * matters, because the second form has only what the first wrote when it closed. Along the way,
 * the test checks that empty or too-large numbers leave the client's port and ID unchanged.
 */
using System.Windows.Forms;
using Xunit;

namespace FelicaTest.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SettingsAreSavedOnCloseAndShownAtStart()
        {
            using (RunningForm form = new RunningForm())
            {
                // KeepSettings is set first so that the values changed below are written out when
                // this form is disposed.
                form.KeepSettings = true;
                // Emptied or out of its range, a field leaves the port and client ID as shown
                form.Type("numericUpDownPort", "");
                form.Type("numericUpDownClient", "");
                // The defaults 4321 and 1 survive emptied fields.
                Assert.Equal(4321, form.Client.serverPort);
                Assert.Equal(1, form.Client.id);
                // The test expects 100000 to be accepted and 200000 to be refused, so the port
                // keeps 100000.
                form.Type("numericUpDownPort", "100000");
                form.Type("numericUpDownPort", "200000");
                Assert.Equal(100000, form.Client.serverPort);
                form.Type("textBoxIp", "127.0.0.2");
                form.Ui(() =>
                {
                    // The controls are set through form.Ui, so the changes happen on the window's
                    // own thread.
                    form.Find<NumericUpDown>("numericUpDownInterval").Value = 700;
                    form.Find<NumericUpDown>("numericUpDownPort").Value = 5000;
                    form.Find<NumericUpDown>("numericUpDownClient").Value = 7;
                    form.Find<CheckBox>("checkBoxMessage").Checked = false;
                    form.Find<CheckBox>("checkBoxSocket").Checked = false;
                });
            }
            // A new form built with loadSettings must show the values the first form saved.
            using (RunningForm form = new RunningForm(loadSettings: true))
            {
                form.Ui(() =>
                {
                    Assert.Equal(700, form.Find<NumericUpDown>("numericUpDownInterval").Value);
                    Assert.False(form.Find<CheckBox>("checkBoxMessage").Checked);
                    Assert.False(form.Find<CheckBox>("checkBoxSocket").Checked);
                    // With the values saved above, the IP box is expected to start disabled, yet
                    // it still shows the saved address.
                    Assert.False(form.Find<TextBox>("textBoxIp").Enabled);
                    Assert.Equal("127.0.0.2", form.Find<TextBox>("textBoxIp").Text);
                    Assert.Equal(5000, form.Find<NumericUpDown>("numericUpDownPort").Value);
                    Assert.Equal(7, form.Find<NumericUpDown>("numericUpDownClient").Value);
                });
            }
        }
    }
}
