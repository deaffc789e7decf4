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
                form.KeepSettings = true;
                form.Type("textBoxIp", "127.0.0.2");
                form.Ui(() =>
                {
                    form.Find<NumericUpDown>("numericUpDownInterval").Value = 700;
                    form.Find<NumericUpDown>("numericUpDownPort").Value = 5000;
                    form.Find<NumericUpDown>("numericUpDownClient").Value = 7;
                    form.Find<CheckBox>("checkBoxMessage").Checked = false;
                    form.Find<CheckBox>("checkBoxSocket").Checked = false;
                });
            }
            using (RunningForm form = new RunningForm(loadSettings: true))
            {
                form.Ui(() =>
                {
                    Assert.Equal(700, form.Find<NumericUpDown>("numericUpDownInterval").Value);
                    Assert.False(form.Find<CheckBox>("checkBoxMessage").Checked);
                    Assert.False(form.Find<CheckBox>("checkBoxSocket").Checked);
                    Assert.False(form.Find<TextBox>("textBoxIp").Enabled);
                    Assert.Equal("127.0.0.2", form.Find<TextBox>("textBoxIp").Text);
                    Assert.Equal(5000, form.Find<NumericUpDown>("numericUpDownPort").Value);
                    Assert.Equal(7, form.Find<NumericUpDown>("numericUpDownClient").Value);
                });
            }
        }
    }
}
