/*
 * Checks in isolation the rules the device jobs rely on: profile parsing and serializing, key name
 * lookups, relay commands, one-shot timeouts and logging. Profile tests work on StandIn.PROFILE,
 * whose layout is a 14-byte header followed by eight 3-byte keyframes. Timing and logging tests
 * run on pool threads, so they wait or filter lines rather than assume a strict order.
 */
using System;
using System.Linq;
using System.Threading;
using TELBELIO.CalleRen.Core.Architecture.Basic;
using TELBELIO.CalleRen.Core.Architecture.Logs;
using TELBELIO.CalleRen.Core.Models;
using TELBELIO.CalleRen.Core.Models.ProfileModels;
using TELBELIO.CalleRen.Core.Profiles;
using Xunit;

namespace TELBELIO.CalleRen.Core.Tests
{
    /// <summary>
    /// The rules that the device jobs rest on.
    /// </summary>
    public class RulesTests
    {
        [Fact]
        public void ProfileInfoIsWrittenBackAsReadWithSpeedInvertedAndClamped()
        {
            var profile = new ProfileInfo(StandIn.PROFILE);

            // 14 header bytes plus 24 keyframe bytes give 38.
            Assert.Equal(ProfileInfo.GetPacketLength(), StandIn.PROFILE.Length);
            Assert.Equal(StandIn.PROFILE, profile.Serialize());
            Assert.True(profile.ExtendModule.QuickLeftTriggerEn);
            Assert.False(profile.ExtendModule.QuickRightTriggerEn);
            // The last keyframe holds bytes 22 to 24 of the 1 to 24 run, which fits eight
            // keyframes of three bytes.
            Assert.Equal(new byte[] { 22, 23, 24 }, profile.AnimationInfo.Keyframes.Last().Serialize());

            var tooSlow = StandIn.PROFILE.ToArray();
            // Index 12 is the stored speed, 5 in PROFILE, which reads as Speed 15.
            tooSlow[12] = 25;
            var animation = new ProfileInfo(tooSlow).AnimationInfo;
            // The asserts fit Speed = 20 minus the stored byte, clamped to 0..20: 5 reads 15, 25
            // reads 0, and -3 is written as 20.
            Assert.Equal(0, animation.Speed);
            animation.Speed = -3;
            Assert.Equal(new byte[] { 3, 7, 20, 200 }, animation.Serialize().Take(4));
        }

        [Fact]
        public void KeyMapDefineMapsBothWaysAndFallsBackForUnknowns()
        {
            Assert.Equal(KeyMapDefine.PROFILE_KEYBOARD_INDEX_A, KeyMapDefine.GetKeyIndex("KB_A"));
            Assert.Equal("KB_A", KeyMapDefine.GetKey(KeyMapDefine.PROFILE_KEYBOARD_INDEX_A));
            Assert.Equal("Home", KeyMapDefine.GetKey(KeyMapDefine.PROFILE_INDEX_PS));
            // Names are not symmetric: index PS reads as "Home", yet "PS" looks up to NC.
            Assert.Equal(KeyMapDefine.PROFILE_INDEX_NC, KeyMapDefine.GetKeyIndex("PS"));
            // Lookup is case-sensitive, so "kb_a" finds nothing and gives NC.
            Assert.Equal(KeyMapDefine.PROFILE_INDEX_NC, KeyMapDefine.GetKeyIndex("kb_a"));
            // An index with no name gives an empty string, not null or an exception.
            Assert.Equal("", KeyMapDefine.GetKey(45));
        }

        [Fact]
        public void RelayCommandPrefersTheParameterConditionAndRunsOneAction()
        {
            object received = "unset";
            var withParameter = new RelayCommand(p => received = p, p => (string)p == "ok");
            Assert.True(withParameter.CanExecute("ok"));
            Assert.False(withParameter.CanExecute("no"));
            withParameter.Execute("ok");
            Assert.Equal("ok", received);

            int runs = 0;
            Assert.True(new RelayCommand(() => runs++).CanExecute(null));
            var never = new RelayCommand(() => runs++, () => false);
            Assert.False(never.CanExecute(null));
            // Execute runs the action even when CanExecute is false, and the parameterless action
            // ignores the argument, so runs becomes 1.
            never.Execute("ignored");
            Assert.Equal(1, runs);
            // The cast picks the parameterless-action constructor for the null check.
            Assert.Throws<ArgumentNullException>(() => new RelayCommand((Action)null));
        }

        [Fact]
        public void JsStyleTimeoutRunsOnceUnlessCleared()
        {
            int kept = 0, cleared = 0;
            // Clearing an id that was never handed out is expected not to throw.
            JsStyleTimeout.Clear(-1);
            int id = JsStyleTimeout.Set(() => Interlocked.Increment(ref cleared), 50);
            JsStyleTimeout.Set(() => Interlocked.Increment(ref kept), 50);
            // Cleared before its 50 ms are up, so only the second callback is due to run.
            JsStyleTimeout.Clear(id);

            StandIn.WaitUntil(() => Volatile.Read(ref kept) == 1);
            // Gives the cleared callback well past its 50 ms due time before checking it never
            // ran.
            Thread.Sleep(100);
            Assert.Equal(0, cleared);
        }

        [Fact]
        public void LoggerAppendsLinesToItsFileCreatingTheFolder()
        {
            // LogOf's path lies in a folder that does not yet exist, so Logger must create it to
            // write these lines.
            var lines = StandIn.LogOf(() =>
            {
                Logger.Info("first");
                Logger.Error(new InvalidOperationException("second"));
            });

            // Pool threads of earlier tests may log too; only this test's lines are read.
            lines = lines.Where(x => x.Contains(nameof(LoggerAppendsLinesToItsFileCreatingTheFolder))).ToArray();
            Assert.Equal(2, lines.Length);
            // Each line carries its level in brackets and the calling method's name before the
            // message.
            Assert.Contains($"[INFO] {nameof(LoggerAppendsLinesToItsFileCreatingTheFolder)}: first", lines[0]);
            Assert.Contains("[ERROR]", lines[1]);
            Assert.Contains("second", lines[1]);
        }
    }
}
