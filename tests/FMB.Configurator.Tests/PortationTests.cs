/*
 * Round-trips a sample configuration through both of FileStore's file formats, the
 * semicolon-separated .cfg and the XML .config. It also checks that a missing file, a file that is
 * not gzip and an incomplete file each come back as a failed result. Each test writes into its own
 * temporary folder, which Dispose deletes with its contents.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using FMB.Portation;
using Xunit;

namespace FMB.Configurator.Tests
{
    public class PortationTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public PortationTests() => Directory.CreateDirectory(_folder);

        public void Dispose() => Directory.Delete(_folder, true);

        /// <summary>
        /// The header fields plus three items, one of them with an empty value, so the round trip
        /// also covers empty values.
        /// </summary>
        private static ConfigurationPortation Sample()
        {
            var portation = new ConfigurationPortation
            {
                Version = "01.02.03", HwVersion = "FMB1_20", Title = "FMB920", MinConfiguratorVersion = "1.0.0", FmType = "FMB920"
            };
            portation.ConfigurationPortationItems.Add(new ConfigurationPortationItem { Id = 101, Value = "1" });
            portation.ConfigurationPortationItems.Add(new ConfigurationPortationItem { Id = 2004, Value = "my.server.com:5027" });
            portation.ConfigurationPortationItems.Add(new ConfigurationPortationItem { Id = 2005, Value = "" });
            return portation;
        }

        [Fact]
        public void CfgFileSavedAsTheProgramDoesLoadsBackUnchanged()
        {
            var file = Path.Combine(_folder, "a.cfg");

            Assert.True(FileStore.Instance.SemiColonSeparated(Sample(), file, true).IsSuccess);
            var loaded = FileStore.Instance.SemiColonSeparatedDeserialize(file, true);

            Assert.True(loaded.IsSuccess, loaded.Error);
            var expected = Sample();
            // The header fields are compared as one array in a fixed order, so a value that lands
            // in another field also fails.
            Assert.Equal(new[] { expected.Version, expected.HwVersion, expected.Title, expected.MinConfiguratorVersion, expected.FmType },
                new[] { loaded.Value.Version, loaded.Value.HwVersion, loaded.Value.Title, loaded.Value.MinConfiguratorVersion, loaded.Value.FmType });
            // Items are compared in order as "id=value" strings, for example "2005=" for the empty
            // value.
            Assert.Equal(expected.ConfigurationPortationItems.Select(i => i.Id + "=" + i.Value),
                loaded.Value.ConfigurationPortationItems.Select(i => i.Id + "=" + i.Value));

            // a value holding the items' separator leaves the file readable: the separator is written as '_', as in the header
            expected.ConfigurationPortationItems.Add(new ConfigurationPortationItem { Id = 7031, Value = "Alarm; call 112" });
            Assert.True(FileStore.Instance.SemiColonSeparated(expected, file, true).IsSuccess);
            // Worked through: "Alarm; call 112" loads back as "Alarm_ call 112".
            Assert.Equal("Alarm_ call 112", FileStore.Instance.SemiColonSeparatedDeserialize(file, true).Value.ConfigurationPortationItems.Last().Value);
        }

        [Fact]
        public void ConfigFileImportsFromGzipXml()
        {
            var file = Path.Combine(_folder, "a.config");
            Assert.True(FileStore.Instance.XmlSerialize(Sample(), file, true).IsSuccess);

            var loaded = FileStore.Instance.XmlDeserialize<ConfigurationPortation>(file, true);

            Assert.True(loaded.IsSuccess, loaded.Error);
            Assert.Equal("FMB1_20", loaded.Value.HwVersion);
            // The XML file keeps the item ids in their original order.
            Assert.Equal(new[] { 101, 2004, 2005 }, loaded.Value.ConfigurationPortationItems.Select(i => i.Id));
        }

        [Fact]
        public void MissingOrCorruptFilesGiveAFailedResult()
        {
            var corrupt = Path.Combine(_folder, "corrupt.cfg");
            // Plain text, not gzip data.
            File.WriteAllText(corrupt, "not gzip");
            var truncated = Path.Combine(_folder, "truncated.cfg");
            // A valid gzip file that holds only two header fields and no items. Disposing the
            // GZipStream finishes the compressed data and closes the file before the file is read.
            using (var gzip = new GZipStream(File.Create(truncated), CompressionMode.Compress))
            {
                var bytes = Encoding.ASCII.GetBytes("ConfigurationVersion:1;HwVersion:2;");
                gzip.Write(bytes, 0, bytes.Length);
            }

            // The missing, non-gzip and incomplete files each fail, and the XML loader also fails
            // on the non-gzip file.
            Assert.True(FileStore.Instance.SemiColonSeparatedDeserialize(Path.Combine(_folder, "none.cfg"), true).IsFailure);
            Assert.True(FileStore.Instance.SemiColonSeparatedDeserialize(corrupt, true).IsFailure);
            Assert.True(FileStore.Instance.SemiColonSeparatedDeserialize(truncated, true).IsFailure);
            Assert.True(FileStore.Instance.XmlDeserialize<ConfigurationPortation>(corrupt, true).IsFailure);
        }
    }
}
