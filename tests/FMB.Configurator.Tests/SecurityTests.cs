/*
 * Exercises the CommandExecutor's keyword and SIM PIN commands against the device that
 * DeviceTestBase attaches. It checks both the results the executor returns and the state the
 * device and ConnectedDevice hold afterwards. Each test gets a new device on its own port from the
 * base constructor. A test connects first, and may preset the device's keyword before doing so.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using DeviceStandIn;
using Jalterex.Functional;
using UI.Core.Communication;
using Xunit;

namespace FMB.Configurator.Tests
{
    public class SecurityTests : DeviceTestBase
    {
        /// <summary>
        /// Separates two levels of outcome: the command itself must succeed, and the returned info
        /// then says whether the device accepted the operation.
        /// </summary>
        private static KeywordInfo Info(Result<KeywordInfo> result)
        {
            Assert.True(result.IsSuccess, result.Error);
            return result.Value;
        }

        private Task<Result<KeywordInfo>> Enter(string keyword) => _executor.EnterKeyword(keyword, CancellationToken.None);

        [Fact]
        public async Task SetKeywordThenAWrongKeywordIsRefusedAndTheRightOneAccepted()
        {
            await ConnectAsync();
            // The keyword and its repeat differ, so setting is refused and the executor stores no
            // keyword.
            Assert.False(Info(await _executor.SetKeyword("key123", "key124", CancellationToken.None)).ResultSuccess);
            Assert.Null(_executor.ConnectedDevice.Keyword);
            var set = Info(await _executor.SetKeyword("key123", "key123", CancellationToken.None));
            Assert.True(set.ResultSuccess && set.IsSecured && set.IsAuthorized);
            Assert.Equal("key123", _device.Keyword);
            Assert.Equal("key123", _executor.ConnectedDevice.Keyword);

            Assert.True((await _executor.OnDisconnectAsyncCommand(CancellationToken.None)).IsSuccess);
            await ConnectAsync();
            var wrong = Info(await Enter("nokey"));
            Assert.False(wrong.ResultSuccess || wrong.IsAuthorized);
            // Each wrong keyword uses up one retry, so after one wrong entry KeywordRetries - 1
            // retries are left.
            Assert.Equal(FmbDevice.KeywordRetries - 1, wrong.RetryLeft);
            var right = Info(await Enter("key123"));
            Assert.True(right.ResultSuccess && right.IsAuthorized);
            Assert.Equal("key123", _executor.ConnectedDevice.Keyword);
            Assert.True(Info(await _executor.GetKeywordStatus(CancellationToken.None)).IsAuthorized);
        }

        [Fact]
        public async Task ChangesAndRemovesTheKeyword()
        {
            // The keyword is set before connecting, so the device is secured from the first
            // command.
            _device.Keyword = "old111";
            await ConnectAsync();

            var changed = Info(await _executor.ChangeKeyword("old111", "new222", CancellationToken.None));
            Assert.True(changed.ResultSuccess, "change");
            Assert.Equal("new222", _device.Keyword);
            Assert.Equal("new222", _executor.ConnectedDevice.Keyword);
            // The old keyword no longer matches, so the change is refused and the executor keeps
            // "new222".
            Assert.False(Info(await _executor.ChangeKeyword("old111", "new333", CancellationToken.None)).ResultSuccess);
            Assert.Equal("new222", _executor.ConnectedDevice.Keyword);

            var removed = Info(await _executor.RemoveKeyword(CancellationToken.None));
            Assert.True(removed.ResultSuccess && !removed.IsSecured);
            Assert.Null(_device.Keyword);
            Assert.Null(_executor.ConnectedDevice.Keyword);
        }

        [Fact]
        public async Task WrongKeywordsLockTheDeviceAndTheUnlockCodeFromTheDeviceLiftsTheLock()
        {
            _device.Keyword = "key123";
            await ConnectAsync();
            // KeywordRetries wrong entries use up every retry and lock the device.
            for (var i = 0; i < FmbDevice.KeywordRetries; i++)
            {
                Assert.False(Info(await Enter("nokey")).ResultSuccess);
            }

            Assert.True(Info(await _executor.GetKeywordStatus(CancellationToken.None)).IsLocked);
            // While the device is locked, even the right keyword is refused.
            Assert.False(Info(await Enter("key123")).ResultSuccess);

            // The code is read from the device over the port and must equal the code the device
            // holds.
            var code = await _executor.OnGetUnlockCode(_port, CancellationToken.None);
            Assert.True(code.IsSuccess, code.Error);
            Assert.Equal(_device.UnlockCode, code.Value);
            var unlocked = Info(await _executor.UnlockDevice(code.Value, CancellationToken.None));
            Assert.True(unlocked.ResultSuccess && !unlocked.IsLocked);
            Assert.True(Info(await Enter("key123")).IsAuthorized);
        }

        [Fact]
        public async Task ChangesTheSimPinWithTheRightPinAndNotWithAWrongOne()
        {
            await ConnectAsync();

            // "0000" matches the first SIM's PIN, so the PIN changes to "1234".
            var changed = await _executor.OnSimPinOperationAsyncCommand("2", "0000", "1234", CancellationToken.None);
            Assert.True(changed.IsSuccess, changed.Error);
            Assert.True(changed.Value.Success, changed.Value.Result);
            Assert.Equal("1234", _device.Sims[0].Pin);

            // The same call with "0000" no longer matches. The command still succeeds, but the
            // device answers "Operation error" and keeps the PIN.
            var wrong = await _executor.OnSimPinOperationAsyncCommand("2", "0000", "5555", CancellationToken.None);
            Assert.True(wrong.IsSuccess, wrong.Error);
            Assert.False(wrong.Value.Success);
            Assert.Equal("Operation error", wrong.Value.Result);
            Assert.Equal("1234", _device.Sims[0].Pin);
        }
    }
}
