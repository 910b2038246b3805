/*
 * These tests check that plcmonitor.ini fills the main form's fields at start. They check that a
 * missing file or a non-numeric gantry is reported in the status label. They also check that
 * saving writes a file from which a new form reads the same fields. Each test uses the work
 * folder's own ini, written through WriteIni, which always puts the connection string first under
 * [APPLICATIONINFO].
 */
using System.IO;
using System.Windows.Forms;
using Xunit;
using static plcMonitor.Tests.StandIns;

namespace plcMonitor.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// A [PLC] section whose values AssertFields expects back, field by field.
        /// </summary>
        const string Plc = "[PLC]\nNAME=Press 12\nGANTRY=1\nSTATION=2\nIP=127.0.0.21\nDRIVER=EIP\nCONTROLLER=PLC5\nTABLE=N7:1\n";

        static void AssertFields(plcMonitor form)
        {
            Assert.Equal("Press 12", Get<TextBox>(form, "tbName").Text);
            Assert.Equal("1", Get<TextBox>(form, "tbGantry").Text);
            Assert.Equal("2", Get<TextBox>(form, "tbStation").Text);
            Assert.Equal("127.0.0.21", Get<TextBox>(form, "tbIP").Text);
            Assert.Equal("EIP", Get<ComboBox>(form, "cbDriver").SelectedItem);
            Assert.Equal("PLC5", Get<ComboBox>(form, "cbController").SelectedItem);
            Assert.Equal("N7:1", Get<TextBox>(form, "tbTable").Text);
            // The checkbox is expected on. The start test sets it through MINIMIZEONMONITOR, and
            // the save test checks it before saving.
            Assert.True(Get<CheckBox>(form, "checkBoxMinWhenMonitor").Checked);
        }

        [Fact]
        public void SettingsFillTheFieldsAtStart()
        {
            using (StandIns standIns = new StandIns())
            {
                // MINIMIZEONMONITOR goes before Plc, so it lands in the [APPLICATIONINFO] section
                // that WriteIni opens.
                standIns.WriteIni("MINIMIZEONMONITOR=True\n" + Plc);

                plcMonitor form = standIns.Open();

                AssertFields(form);
                Assert.Equal(standIns.ConnectionString, Get<string>(form, "lastGoodConnectionString"));
                Assert.Equal("PLC Monitor", form.Text);
            }
        }

        [Fact]
        public void SettingsThatCannotBeReadGiveTheirStatus()
        {
            using (StandIns standIns = new StandIns())
            {
                File.Delete(standIns.InFolder("plcmonitor.ini"));
                using (plcMonitor unopened = new plcMonitor())
                {
                    Assert.False((bool)Call(unopened, "readINIFile"));
                    Assert.EndsWith(" - INI file does not exist.", Status(unopened));
                }

                standIns.WriteIni("[PLC]\nGANTRY=one\nSTATION=2\n");
                plcMonitor form = standIns.Open();

                Assert.EndsWith(" - Gantry in INI file is not a number.", Status(form));
                Assert.Equal("", Get<TextBox>(form, "tbGantry").Text);
            }
        }

        [Fact]
        public void SaveConfigurationWritesTheFieldsThatTheNextStartReads()
        {
            using (StandIns standIns = new StandIns())
            {
                plcMonitor form = standIns.Open();
                Get<TextBox>(form, "tbName").Text = "Press 12";
                // Any edit marks the title with an asterisk, and a successful save removes it.
                Assert.Equal("PLC Monitor*", form.Text);
                Get<TextBox>(form, "tbGantry").Text = "1";
                Get<TextBox>(form, "tbStation").Text = "2";
                Get<TextBox>(form, "tbIP").Text = "127.0.0.21";
                Get<ComboBox>(form, "cbDriver").SelectedItem = "EIP";
                Get<ComboBox>(form, "cbController").SelectedItem = "PLC5";
                Get<TextBox>(form, "tbTable").Text = "N7:1";
                Get<CheckBox>(form, "checkBoxMinWhenMonitor").Checked = true;

                Click(form, "saveConfigurationToolStripMenuItem_Click");

                Assert.Equal("PLC Monitor", form.Text);
                Assert.EndsWith(" - INI file saved successfully", Status(form));
                form.Dispose();
                AssertFields(standIns.Open());
            }
        }
    }
}
