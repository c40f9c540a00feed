/*
 * Checks two things without loading any page or status view. The first is the export of a Statuses
 * object into the shipped HTML template, read back by cutting the JSON out of the page's script
 * and parsing it. The second is the error texts and validity flags of the keyword and SIM PIN
 * input models. These are driven by setting their properties one after another and reading each
 * field's error through the string indexer, where null means the field is accepted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FMB.Configurator.DeviceInternalStatuses;
using FMB.Configurator.Security;
using FMB.Portation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UI.Core.Helpers;
using Xunit;

namespace FMB.Configurator.Tests
{
    // Under Mono the status page's own types (InternalStatus, the status converters, the socket models) and every
    // page model (ModelAbstract holds ControlBase) need PresentationCore/PresentationFramework and do not load:
    // what runs is the export of the statuses the mapper produces into the shipped HTML template, and the rules the
    // security page's inputs are checked by (the view binds them with ValidatesOnDataErrors; the commands wait on them).
    public class PagesTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own temporary page, which Dispose removes; File.Delete does not throw
        /// if the file was never written.
        /// </summary>
        private readonly string _file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".html");

        public void Dispose() => File.Delete(_file);

        [Fact]
        public void StatusesExportIsTheShippedTemplateHoldingTheStatuses()
        {
            var statuses = new Statuses
            {
                DeviceInfo = new Dictionary<string, object> { { "Device Name", "FMB920" }, { "SD card", "1.43 MB free of 3.72 MB" } },
                GnssInfo = new List<Dictionary<string, Dictionary<string, object>>>
                {
                    new Dictionary<string, Dictionary<string, object>> { { "Location", new Dictionary<string, object> { { "Latitude", "54.6872000° N" } } } }
                },
                GsmInfo = new List<Dictionary<string, Dictionary<string, object>>>
                {
                    new Dictionary<string, Dictionary<string, object>> { { "Sockets", new Dictionary<string, object> { { "Socket (Main server)", "192.168.1.1 : 5027 (TCP)" } } } }
                },
                IoInfo = new Dictionary<string, object> { { "Ignition", "1" } },
            };

            // The export must find its template whatever the current directory is; the directory
            // in use is saved here so it can be put back afterwards.
            var folder = Environment.CurrentDirectory;
            Environment.CurrentDirectory = Path.GetTempPath(); // as a Save/Open dialog leaves it
            var saved = FileStore.Instance.HtmlSerialize(statuses, _file);
            Environment.CurrentDirectory = folder;

            Assert.True(saved.IsSuccess, saved.Error);

            var html = File.ReadAllText(_file);
            Assert.StartsWith("<!DOCTYPE html>", html);
            // The template's placeholder must be fully replaced by the statuses.
            Assert.DoesNotContain("__#JsonReplacement", html);
            // JObject.Load reads one object from the text after "var statuses = " and stops there,
            // so the rest of the script is ignored.
            var script = html.Substring(html.IndexOf("var statuses = ", StringComparison.Ordinal) + "var statuses = ".Length);
            var json = JObject.Load(new JsonTextReader(new StringReader(script)));
            // Sections are written under display names, for example DeviceInfo as "Device info"
            // and IoInfo as "I/O Info".
            Assert.Equal("FMB920", (string)json["Device info"]["Device Name"]);
            Assert.Equal("54.6872000° N", (string)json["GNSS Info"][0]["Location"]["Latitude"]);
            Assert.Equal("192.168.1.1 : 5027 (TCP)", (string)json["GSM Info"][0]["Sockets"]["Socket (Main server)"]);
            Assert.Equal("1", (string)json["I/O Info"]["Ignition"]);
            // The indexer gives null only for a missing key, so a section left unset is left out
            // rather than written as null.
            Assert.Null(json["External I/O Info"]);
        }

        [Fact]
        public void KeywordIsAcceptedOnlyAsLettersAndDigitsOfFourOrMoreEnteredTwice()
        {
            // Different entries put the mismatch error on the first field and leave the keyword
            // invalid.
            var keyword = new KeywordModel { SetKeywordText = "abc1", SetKeywordTextRepeat = "abc2" };
            Assert.Equal("Entered keywords do not match", keyword["SetKeywordText"]);
            Assert.False(keyword.SetKeywordValid);
            keyword.SetKeywordTextRepeat = "abc1";
            Assert.Null(keyword["SetKeywordTextRepeat"]);
            Assert.True(keyword.SetKeywordValid);

            // The chained assignment sets both fields. "ab!1" fails because of its '!', while
            // "ab1" passes the character rule but is refused for its length.
            keyword.SetKeywordText = keyword.SetKeywordTextRepeat = "ab!1";
            Assert.Equal("Keyword can be letters and digits only", keyword["SetKeywordText"]);
            keyword.SetKeywordText = keyword.SetKeywordTextRepeat = "ab1";
            Assert.Equal("Keyword too short", keyword["SetKeywordTextRepeat"]);
            Assert.False(keyword.SetKeywordValid);

            // An old keyword on its own is an error on that field; entering the new keyword clears
            // the errors on both fields.
            keyword.ChangeOldKeyword = "abcd";
            Assert.Equal("New keyword is missing", keyword["ChangeOldKeyword"]);
            keyword.ChangeNewKeyword = "efgh";
            Assert.Null(keyword["ChangeNewKeyword"]);
            Assert.Null(keyword["ChangeOldKeyword"]);
            Assert.True(keyword.ChangeOldKeywordValid && keyword.ChangeNewKeywordValid);
        }

        [Fact]
        public void SimPinIsCheckedAgainstTheActiveSimItsRetriesAndState()
        {
            // Each step changes one input of the check: an inactive SIM, then one retry left, then
            // three retries with status PinNeed, at which point entering a PIN is accepted.
            var sim = new SimPinModel(1) { EnterPin = "1234", EnablePin = "1234" };
            Assert.Equal("SIM is not active", sim["EnterPin"]);
            sim.Active = true;
            sim.RetryLeft = 1;
            Assert.Equal("1 attempt left", sim["EnterPin"]);
            sim.RetryLeft = 3;
            sim.SimStatus = SimStatus.PinNeed;
            Assert.Null(sim["EnterPin"]);
            // Enabling the PIN is refused while the status is PinNeed and allowed once the status
            // is Working.
            Assert.Equal("SIM not ready", sim["EnablePin"]);
            sim.SimStatus = SimStatus.Working;
            Assert.Null(sim["EnablePin"]);
            // "12a4" fails because of its letter, and "123" has only digits but is refused as too
            // short.
            sim.ChangePin1 = "12a4";
            sim.ChangePin2 = "123";
            Assert.Equal("Only numbers are allowed", sim["ChangePin1"]);
            Assert.Equal("PIN too short", sim["ChangePin2"]);
        }
    }
}
