using System.Windows.Forms;
using Xunit;
using static plcMonitor.Tests.StandIns;

namespace plcMonitor.Tests
{
    public class PlcTests
    {
        [Fact]
        public void TestReadShowsWhatTestWriteWrote()
        {
            using (StandIns standIns = new StandIns())
            {
                standIns.StartPlc("127.0.0.21");
                plcMonitor form = standIns.Open();
                Fill(form, "1", "127.0.0.21", "N7:5");
                Get<TextBox>(form, "tbWrite").Text = "42";

                Click(form, "button1_Click_1");
                Assert.EndsWith(" - Write Successfull.", Status(form));

                Click(form, "btnTestRead_Click");
                Assert.EndsWith(" - Values: 42", Status(form));

                // A value that is not a number fails the write, and the status repeats the
                // rejected text.
                Get<TextBox>(form, "tbWrite").Text = "forty-two";
                Click(form, "button1_Click_1");
                Assert.Contains(" - Write Failed.  forty-two", Status(form));

                // A table with no element after a colon makes the read fail.
                Get<TextBox>(form, "tbTable").Text = "N7";
                Click(form, "btnTestRead_Click");
                Assert.EndsWith(" - PLC read error.", Status(form));
            }
        }

        [Fact]
        public void WithThePlcDownTestReadAndTestWriteFail()
        {
            using (StandIns standIns = new StandIns())
            {
                plcMonitor form = standIns.Open();
                Fill(form, "1", "127.0.0.29", "N7:0");

                Click(form, "btnTestRead_Click");
                Assert.EndsWith(" - PLC read error.", Status(form));

                Click(form, "button1_Click_1");
                Assert.Contains(" - Write Failed.  ", Status(form));
            }
        }
    }
}
