/*
 * Runs the countdown form through its public members. StartStop toggles the run, CountdownTick is
 * called directly with a real pause before it, and Reset clears the display and the alarm. The
 * constructor gives each test fresh defaults and an alarm sound file that exists. The alarm tests
 * poll Sound.SongEnded or a marker file with Fixture.WaitFor. The last test checks that leaving
 * through the main menu disposes both forms and clears the shared receiver in Variables.gps.
 */
using System;
using System.IO;
using System.Threading;
using GWatch;
using Xunit;

namespace GWatch.Tests
{
    public class CountdownTests
    {
        public CountdownTests()
        {
            Fixture.Defaults();
            // The alarm tests need the sound path to exist; the file holds only the text RIFF.
            Variables.CSound = Path.Combine(Path.GetTempPath(), "gwatch alarm.wav");
            File.WriteAllText(Variables.CSound, "RIFF");
        }

        [Fact]
        public void StartStopResetAndZeroOnce()
        {
            frmCountdown cd = new frmCountdown();
            cd.Rest = 2;
            cd.StartStop();
            Assert.True(cd.IsRunning);
            // 300 ms is less than a second, so stopping now leaves Rest at 2 and the label at
            // 00:00:02.
            Thread.Sleep(300);
            cd.StartStop();
            Assert.False(cd.IsRunning);
            Assert.Equal(2UL, cd.Rest);
            Assert.Equal("00:00:02", StopWatchTests.Text(cd, "lblTime"));
            cd.Reset();
            Assert.Equal("00:00:00", StopWatchTests.Text(cd, "lblTime"));

            cd.Rest = 1;
            cd.StartStop();
            // 1050 ms lets a whole second pass, so the next tick counts 1 down to 0, stops the run
            // and starts the alarm.
            Thread.Sleep(1050);
            cd.CountdownTick();
            Assert.Equal(0UL, cd.Rest);
            Assert.False(cd.IsRunning);
            SNDAudio alarm = cd.Sound;
            Assert.NotNull(alarm);
            // A second tick at zero must not start another alarm, so Sound stays the same object.
            cd.CountdownTick();
            Assert.Same(alarm, cd.Sound);
            // nothing left to count
            cd.StartStop();
            Assert.False(cd.IsRunning);
            cd.Reset();
            // Reset also ends the alarm and drops its SNDAudio.
            Assert.Null(cd.Sound);
        }

        [Fact]
        public void AlarmPlaysTheSoundFile()
        {
            frmCountdown cd = new frmCountdown();
            // AlarmStart plays the file that Variables.CSound names, here the RIFF file the
            // constructor wrote.
            cd.AlarmStart();
            // the worker only plays a file that exists, and reports its end
            Fixture.WaitFor(() => cd.Sound.SongEnded);
            cd.Reset();

            // a missing file ends at once, so the alarm goes on to try it again
            Variables.CSound = "/nonexistent.wav";
            cd.AlarmStart();
            Fixture.WaitFor(() => cd.Sound.SongEnded);
            cd.Reset();
        }

        [Fact]
        public void AlternativePlaybackOpensTheSoundWithTheShell()
        {
            // Mono's shell runs an executable file itself, so the sound here is a script that
            // notes that it was opened.
            string opened = Variables.CSound + ".opened";
            File.Delete(opened);
            // Lets the shell's open run the file, so the marker file shows that the path was
            // opened.
            File.WriteAllText(Variables.CSound, "#!/bin/sh\ntouch \"" + opened + "\"\n");
            System.Diagnostics.Process.Start("chmod", "+x \"" + Variables.CSound + "\"").WaitForExit();

            Variables.AlternativePlayback = true;
            frmCountdown cd = new frmCountdown();
            cd.AlarmStart();
            // With AlternativePlayback set, no SNDAudio is made; the marker file is the only sign
            // that playback began.
            Assert.Null(cd.Sound);
            Fixture.WaitFor(() => File.Exists(opened));

            // a file the shell cannot open is reported, and the countdown goes on
            Variables.CSound = "/nonexistent.wma";
            // The timer closes the error box so AlarmStart returns, and stopping it keeps it from
            // closing boxes in later tests.
            System.Windows.Forms.Timer answer = Fixture.DismissMessageBoxes();
            cd.AlarmStart();
            answer.Stop();
        }

        [Fact]
        public void MenuExitClosesTheProgramAsTheMainWindowDoes()
        {
            // An empty temporary file gives driver 2 a port that exists.
            string port = Path.GetTempFileName();
            Variables.GPSDriver = 2;
            Variables.gps = new MyGPS();
            Variables.gps.ComPort = port;
            frmStopWatch sw = new frmStopWatch();
            sw.Show();
            frmMainMenu menu = new frmMainMenu();
            menu.MyMother(sw);
            menu.Show();
            // The click handler is private, so the helper calls it by name.
            StopWatchTests.Invoke(menu, "pictExit_Click");
            Assert.True(menu.IsDisposed);
            Assert.True(sw.IsDisposed);
            // Exit must dispose the shared receiver and set it to null, or it outlives the
            // program's windows.
            Assert.Null(Variables.gps);
            File.Delete(port);
        }
    }
}
