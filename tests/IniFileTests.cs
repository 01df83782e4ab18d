/*
 * Exercises IniFile on a fresh temporary path per test. The file is deleted in Dispose, and
 * File.Delete does not throw when the file was never created.
 */
using System;
using System.IO;
using Xunit;

namespace Tests
{
    public class IniFileTests : IDisposable
    {
        private readonly String path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini");

        public void Dispose()
        {
            File.Delete(path);
        }

        [Fact]
        public void MissingFileSectionOrKeyReadsEmpty()
        {
            Ini.IniFile settings = new Ini.IniFile(path);
            // Asserted before any write, so the file does not exist yet.
            Assert.Equal(String.Empty, settings.IniReadValue("Clock", "skin"));
            settings.IniWriteValue("Clock", "skin", "Red");
            Assert.Equal(String.Empty, settings.IniReadValue("Other", "skin"));
            Assert.Equal(String.Empty, settings.IniReadValue("Clock", "size"));
        }

        [Fact]
        public void RewritingAKeyReplacesItAndKeepsTheOtherLines()
        {
            Ini.IniFile settings = new Ini.IniFile(path);
            settings.IniWriteValue("Clock", "skin", "Red");
            settings.IniWriteValue("Other", "skin", "Blue");
            settings.IniWriteValue("Clock", "size", "2");
            settings.IniWriteValue("Clock", "skin", "Green");

            Assert.Equal("Green", settings.IniReadValue("Clock", "skin"));
            Assert.Equal("2", settings.IniReadValue("Clock", "size"));
            Assert.Equal("Blue", settings.IniReadValue("Other", "skin"));
            // Traced: "size=2" is inserted at index 2, the end of [Clock], ahead of [Other]. Green
            // then replaces "skin=Red" in place at index 1.
            Assert.Equal(new[] { "[Clock]", "skin=Green", "size=2", "[Other]", "skin=Blue" }, File.ReadAllLines(path));
        }
    }
}
