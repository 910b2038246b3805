/*
 * These tests check TiniFile's typed reads and writes, its section and key listings and deletions,
 * and what it returns when the file, a key or a readable value is missing. The constructor gives
 * each test a fresh folder under the temp path, and Dispose deletes it with everything inside.
 * xUnit builds a new instance for each test, so no file carries over.
 */
using System;
using System.IO;
using Xunit;

namespace plcMonitor.Tests
{
    public class TiniFileTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "TiniFileTests." + Guid.NewGuid().ToString("N"));

        public TiniFileTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ValuesRoundTripThroughTheFile()
        {
            TiniFile ini = new TiniFile(Path.Combine(folder, "round.ini"));
            DateTime when = new DateTime(2026, 12, 13, 15, 30, 0);

            Assert.True(ini.WriteString("Main", "Name", "Press 11"));
            Assert.True(ini.WriteInteger("Main", "Count", -42));
            Assert.True(ini.WriteBool("Main", "On", true));
            Assert.True(ini.WriteBool("Main", "Off", false));
            Assert.True(ini.WriteDateTime("Main", "When", when));
            Assert.True(ini.WriteString("Other", "Key", "Data Source=127.0.0.1"));
            // Section and key names match without regard to case. This call overwrites Name in
            // Main, so main/NAME reads Press 12, and the key keeps its first place but takes the
            // new spelling name.
            Assert.True(ini.WriteString("MAIN", "name", "Press 12"));

            Assert.Equal("Press 12", ini.ReadString("main", "NAME", ""));
            Assert.Equal(-42, ini.ReadInteger("Main", "Count", 0));
            Assert.True(ini.ReadBool("Main", "On", false));
            Assert.False(ini.ReadBool("Main", "Off", true));
            Assert.Equal(when, ini.ReadDateTime("Main", "When", DateTime.MinValue));
            Assert.Equal(new[] { "Main", "Other" }, ini.ReadSections());
            // ReadSection gives key=value lines in the order written, with the date stored in its
            // default string form, as the concatenation builds it.
            Assert.Equal(new[] { "name=Press 12", "Count=-42", "On=True", "Off=False", "When=" + when }, ini.ReadSection("Main"));
            Assert.Equal(new[] { "Data Source=127.0.0.1" }, ini.ReadSectionValues("Other"));
            Assert.True(ini.SectionExists("other"));
            Assert.True(ini.ValueExists("Main", "Count"));

            ini.DeleteKey("Main", "Count");
            ini.EraseSection("Other");

            Assert.False(ini.ValueExists("Main", "Count"));
            Assert.Equal(7, ini.ReadInteger("Main", "Count", 7));
            Assert.False(ini.SectionExists("Other"));
            Assert.Equal(new[] { "Main" }, ini.ReadSections());
        }

        [Fact]
        public void MissingOrUnreadableValuesGiveTheDefault()
        {
            TiniFile missing = new TiniFile(Path.Combine(folder, "missing.ini"));
            DateTime when = new DateTime(2026, 1, 2);

            Assert.Equal("none", missing.ReadString("Main", "Name", "none"));
            Assert.Equal(5, missing.ReadInteger("Main", "Count", 5));
            Assert.True(missing.ReadBool("Main", "On", true));
            Assert.Equal(when, missing.ReadDateTime("Main", "When", when));
            Assert.Empty(missing.ReadSections());
            Assert.Empty(missing.ReadSection("Main"));
            Assert.False(missing.SectionExists("Main"));

            // The backslash is taken as a path separator, as the File.Exists check below on the
            // combined path shows.
            TiniFile ini = new TiniFile(folder + "\\windows.ini");
            ini.WriteString("Main", "Flag", "maybe");
            ini.WriteString("Main", "When", "not a date");
            ini.WriteString("Main", "Empty", "");
            ini.WriteString("Main", "Long", new string('x', 300));

            Assert.True(File.Exists(Path.Combine(folder, "windows.ini")));
            // A value that is neither form of a bool gives the default, whichever it is.
            Assert.True(ini.ReadBool("Main", "Flag", true));
            Assert.False(ini.ReadBool("Main", "Flag", false));
            Assert.Equal(when, ini.ReadDateTime("Main", "When", when));
            // An empty value counts as absent: the read gives the default, and ValueExists is
            // false.
            Assert.Equal("none", ini.ReadString("Main", "Empty", "none"));
            Assert.False(ini.ValueExists("Main", "Empty"));
            // Reads keep at most 255 characters, so the 300-character value comes back cut.
            Assert.Equal(255, ini.ReadString("Main", "Long", "").Length);

            // A section line without '=' has no value part.
            File.AppendAllText(Path.Combine(folder, "windows.ini"), "[Lines]\nplain\nKey=a=b\n");
            Assert.Equal(new[] { "plain", "Key=a=b" }, ini.ReadSection("Lines"));
            // Key=a=b splits at its first '=', so its value is a=b.
            Assert.Equal(new[] { "", "a=b" }, ini.ReadSectionValues("Lines"));
        }
    }
}
