/*
 * Exercises the options form against a stopwatch form that each test creates and disposes,
 * reaching the form's private handlers through reflection. Each test resets the shared static
 * settings with Fixture.Defaults, opens the options with Open, and drives clicks, key or mouse
 * events. It then confirms with OK or Cancel and checks the static Variables. Confirming with OK
 * saves settings that LoadOptions reads back, so each test deletes settings.xml under the startup
 * path at its end, and later tests start from defaults.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using GWatch;
using Xunit;

namespace GWatch.Tests
{
    public class OptionsTests
    {
        /// <summary>
        /// Links the new options form to the given stopwatch with MyMother before showing it, so
        /// one stopwatch can have the options reopened several times.
        /// </summary>
        private static frmOptions Open(frmStopWatch sw)
        {
            frmOptions options = new frmOptions();
            options.MyMother(sw);
            options.Show();
            return options;
        }

        /// <summary>
        /// GetField returns null for an unknown name, so a misspelt control name fails the test
        /// with an exception rather than a false result.
        /// </summary>
        private static bool Visible(Form form, string control)
        {
            return ((Control)form.GetType().GetField(control, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Visible;
        }

        [Fact]
        public void OkSavesTheOptionsAndCancelKeepsThem()
        {
            Fixture.Defaults();
            frmStopWatch sw = new frmStopWatch();
            frmOptions options = Open(sw);
            // The click only swaps which of the two metric images is visible;
            // Variables.MetricUnits is not touched until OK.
            StopWatchTests.Invoke(options, "lblMetric_Click");
            Assert.True(Visible(options, "pictMetricFalse"));
            Assert.False(Visible(options, "pictMetricTrue"));
            StopWatchTests.Invoke(options, "pictCancel_Click");
            // Cancel discards the toggle, so the default of true is kept.
            Assert.True(Variables.MetricUnits);

            options = Open(sw);
            StopWatchTests.Invoke(options, "lblMetric_Click");
            StopWatchTests.Invoke(options, "pictOK_Click");
            Assert.False(Variables.MetricUnits);
            // Setting the value back to true before LoadOptions proves that false is read from the
            // saved file, not left over in memory.
            Variables.MetricUnits = true;
            Functions.LoadOptions();
            Assert.False(Variables.MetricUnits);
            File.Delete(Functions.StartupPath + "/settings.xml");
            sw.Dispose();
        }

        [Fact]
        public void AKeyMovedToAnotherJobLeavesTheFirstUnassigned()
        {
            Fixture.Defaults();
            // Enter starts with the start/stop job, so giving it to the backlight job must take it
            // away from start/stop.
            Variables.ButtonStartStop = "Enter";
            frmStopWatch sw = new frmStopWatch();
            frmOptions options = Open(sw);
            // Selects the backlight assignment, so the KeyUp with Enter that follows is assigned
            // to it.
            StopWatchTests.Invoke(options, "lblButtonBacklight_Click");
            typeof(frmOptions).GetMethod("frmOptions_KeyUp", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(options, new object[] { options, new KeyEventArgs(Keys.Enter) });
            StopWatchTests.Invoke(options, "pictOK_Click");
            // The old job is cleared to an empty string instead of sharing Enter with the
            // backlight.
            Assert.Equal("", Variables.ButtonStartStop);
            Assert.Equal("Enter", Variables.ButtonBacklight);
            File.Delete(Functions.StartupPath + "/settings.xml");
            sw.Dispose();
        }

        [Fact]
        public void ChangingTheAccessMethodRestartsTheGps()
        {
            Fixture.Defaults();
            Variables.GPSOn = true;
            Variables.GPSDriver = 2;
            Variables.COMPort = "COM1:";
            // The previous MyGPS instance is kept to check by identity that OK builds a new one.
            MyGPS before = Variables.gps = new MyGPS();
            frmStopWatch sw = new frmStopWatch();
            frmOptions options = Open(sw);
            // A left mouse-down on the GPS left arrow steps the access method from 2 down to 1.
            typeof(frmOptions).GetMethod("pictGPSLeft_MouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(options, new object[] { options, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
            StopWatchTests.Invoke(options, "pictOK_Click");
            Assert.Equal(1, Variables.GPSDriver);
            Assert.NotNull(Variables.gps);
            Assert.NotSame(before, Variables.gps);
            File.Delete(Functions.StartupPath + "/settings.xml");
            sw.Dispose();
        }
    }
}
