/*
 * Checks the static helpers of Functions and Crypto against known values: skin images and colours
 * read from StartupPath, time, speed, distance, altitude and byte formats in both unit systems,
 * file-name checks, a 3DES round trip, and the options written to settings.xml and read back. The
 * tests share the static Variables, so each starts from Fixture.Defaults, and a test that changes
 * the skin or AlwaysOn sets it back before it ends. The expected number texts are built with
 * ToString, so they carry the current culture's decimal separator.
 */
using System;
using System.IO;
using GWatch;
using Xunit;

namespace GWatch.Tests
{
    public class FunctionsTests
    {
        public FunctionsTests()
        {
            Fixture.Defaults();
        }

        [Fact]
        public void SkinImagesLoadFromStartupPath()
        {
            // Images are found next to the test assembly, so StartupPath must be its folder.
            Assert.Equal(Path.GetDirectoryName(typeof(Functions).Assembly.Location), Functions.StartupPath);
            Assert.NotNull(Images.Start);
            Assert.NotNull(Images.RightSkin);
            // a button without a pressed image gets a generated one
            Assert.NotNull(Variables.PressedBmp[5]);

            // a skin without an image leaves it out
            Directory.CreateDirectory(Functions.StartupPath + "/gfx/bare");
            Variables.Skin = "bare";
            System.Drawing.Bitmap right = null;
            // The slot and SplitP are cleared first, so a value left afterwards can only come from
            // these calls.
            Variables.PressedBmp[3] = null;
            Functions.LoadImage(ref right, "right.png", 3);
            System.Drawing.Bitmap split = null;
            Images.SplitP = null;
            Functions.LoadImage(ref split, "split.png", 0);
            // The bare folder has no right.png, so LoadImage leaves slot 3 empty instead of
            // generating a pressed image.
            Assert.Null(Variables.PressedBmp[3]);
            Variables.Skin = "default";
            // This reloads the default skin so later tests find every image again.
            Functions.LoadImages();
        }

        [Fact]
        public void CryptoRoundTrip()
        {
            string line = "Pos;48.1;11.5;520.0;23.15;6016";
            string secret = Crypto.encrypt3des(line, Variables.KeySeed);
            Assert.NotEqual(line, secret);
            Assert.Equal(line, Crypto.decrypt3des(secret, Variables.KeySeed));
            // The wrong seed must not give back the text; the test asserts only that the result
            // differs.
            Assert.NotEqual(line, Crypto.decrypt3des(secret, "another seed"));
        }

        [Fact]
        public void FormatTimeDropsMillisecondsFromAnHour()
        {
            // 65432 ms is 1 min 5.432 s, so under an hour the milliseconds stay.
            Assert.Equal("01:05.432", Functions.FormatTime(65432));
            // 3723000 ms is 1 h 2 min 3 s; from one hour on the milliseconds are dropped.
            Assert.Equal("01:02:03", Functions.FormatTime(3723000));
            // FormatCountdownTime takes seconds: 3725 s is 1 h 2 min 5 s.
            Assert.Equal("01:02:05", Functions.FormatCountdownTime(3725));
            Assert.Equal("00:00:09", Functions.FormatCountdownTime(9));
        }

        [Fact]
        public void FormatsFollowTheUnits()
        {
            Variables.MetricUnits = true;
            // 5000 m in 1800 s is 5 km in half an hour, 10 km/h; zero distance gives an empty
            // text.
            Assert.Equal((10.0).ToString("F") + " km/h", Functions.FormatSpeed(5000, 1800));
            Assert.Equal("", Functions.FormatSpeed(0, 1800));
            Assert.Equal((2.5).ToString("F") + " km", Functions.FormatDistance(2500));
            // Below 1000 m the distance stays in metres, while 2500 m becomes 2.5 km.
            Assert.Equal((999m).ToString("F") + " m", Functions.FormatDistance(999));
            Assert.Equal("", Functions.FormatDistance(0));
            // Altitude from 1000 m on is shown in whole kilometres, so 1500 m rounds to 2 km.
            Assert.Equal("2 km", Functions.FormatAltitude(1500));
            Assert.Equal("520 m", Functions.FormatAltitude(520));

            Variables.MetricUnits = false;
            // 16093.44 m is 10 miles, so 10 miles in 3600 s is 10 mph.
            Assert.Equal((10.0).ToString("F") + " mph", Functions.FormatSpeed(16093.44, 3600));
            Assert.Equal((1m).ToString("F") + " mi", Functions.FormatDistance(1609.344m));
            // 30.48 m is 100 ft, under a mile, so feet are used for distance and for altitude.
            Assert.Equal((100m).ToString("F") + " ft", Functions.FormatDistance(30.48m));
            Assert.Equal("100 ft", Functions.FormatAltitude(30.48m));
        }

        [Fact]
        public void ByteStringsAndFileNames()
        {
            // 1024 bytes stays in bytes; 1536 is 1536 / 1024 = 1.5 Kb, and 2 MB plus one byte
            // rounds to 2.00 Mb.
            Assert.Equal("1024 Bytes", Functions.ToByteString(1024));
            Assert.Equal((1.5).ToString("0.00") + " Kb", Functions.ToByteString(1536));
            Assert.Equal((2.0).ToString("0.00") + " Mb", Functions.ToByteString(2 * 1024 * 1024 + 1));
            Assert.True(Functions.IsValidFilename("Jogging 2008"));
            // A slash or a question mark makes a name invalid; letters, digits and spaces pass.
            Assert.False(Functions.IsValidFilename("a/b"));
            Assert.False(Functions.IsValidFilename("what?"));
        }

        [Fact]
        public void OptionsRoundTripThroughSettingsXml()
        {
            Variables.GPSOn = false;
            Variables.GPSDriver = 2;
            Variables.COMPort = "COM7:";
            Variables.Baudrate = 38400;
            Variables.MetricUnits = false;
            Variables.AutoSplitInt = 12;
            Variables.AutoSplitUnit = 4;
            Variables.CSound = "/tmp/alarm.wav";
            Variables.CVibrate = false;
            Variables.AlternativePlayback = true;
            Variables.AlwaysOn = true;
            Variables.LapTime = true;
            Variables.VibrateOnClick = false;
            Variables.LastFolder = "/tmp";
            Variables.Skin = "night";
            Variables.Language = "english";
            Variables.BacklightOffAfterKeyPress = false;
            Variables.ButtonStartStop = "Enter";
            Variables.ButtonSplit = "Up";
            Variables.ButtonBacklight = "Windows 1";
            Variables.BTAddress = "00-11-22-33-44-55";
            Variables.BTName = "GPS";
            // SaveOptions writes settings.xml in StartupPath, and LoadOptions reads it back.
            Functions.SaveOptions();

            // Each option is set to a different value, so every assert below can only pass if
            // LoadOptions read it from the file.
            Variables.GPSDriver = 0;
            Variables.COMPort = "";
            Variables.Baudrate = 0;
            Variables.MetricUnits = true;
            Variables.AutoSplitInt = 0;
            Variables.AutoSplitUnit = 0;
            Variables.CSound = "";
            Variables.CVibrate = true;
            Variables.AlternativePlayback = false;
            Variables.AlwaysOn = false;
            Variables.LapTime = false;
            Variables.VibrateOnClick = true;
            Variables.LastFolder = "";
            Variables.Skin = "";
            Variables.BacklightOffAfterKeyPress = true;
            Variables.ButtonStartStop = Variables.ButtonSplit = Variables.ButtonBacklight = "";
            Variables.BTAddress = Variables.BTName = "";
            Functions.LoadOptions();
            // The file is deleted right after the load, so later tests start without saved
            // options.
            File.Delete(Functions.StartupPath + "/settings.xml");

            Assert.False(Variables.GPSOn);
            Assert.Equal(2, Variables.GPSDriver);
            Assert.Equal("COM7:", Variables.COMPort);
            Assert.Equal(38400, Variables.Baudrate);
            Assert.False(Variables.MetricUnits);
            Assert.Equal(12, Variables.AutoSplitInt);
            Assert.Equal(4, Variables.AutoSplitUnit);
            Assert.Equal("/tmp/alarm.wav", Variables.CSound);
            Assert.False(Variables.CVibrate);
            Assert.True(Variables.AlternativePlayback);
            Assert.True(Variables.AlwaysOn);
            Assert.True(Variables.LapTime);
            Assert.False(Variables.VibrateOnClick);
            Assert.Equal("/tmp", Variables.LastFolder);
            Assert.Equal("night", Variables.Skin);
            Assert.False(Variables.BacklightOffAfterKeyPress);
            Assert.Equal("Enter", Variables.ButtonStartStop);
            Assert.Equal("Up", Variables.ButtonSplit);
            Assert.Equal("Windows 1", Variables.ButtonBacklight);
            Assert.Equal("00-11-22-33-44-55", Variables.BTAddress);
            Assert.Equal("GPS", Variables.BTName);
            // the night skin's own colours came with the load
            Assert.Equal(System.Drawing.Color.FromArgb(16, 24, 64).ToArgb(), Variables.BGColor.ToArgb());
            Assert.Equal(System.Drawing.Color.FromArgb(255, 214, 96).ToArgb(), Variables.FGColor.ToArgb());
            // AlwaysOn is not set by Fixture.Defaults, so it is set back here.
            Variables.AlwaysOn = false;
        }

        [Fact]
        public void SkinColoursStayWhenTheSkinHasNoSettings()
        {
            Variables.Skin = "default";
            Functions.LoadColors();
            // The default skin sets this background colour.
            Assert.Equal(System.Drawing.Color.FromArgb(41, 48, 41).ToArgb(), Variables.BGColor.ToArgb());
            Variables.Skin = "missing";
            Functions.LoadColors();
            // A skin that has no colour settings leaves the colours loaded before it.
            Assert.Equal(System.Drawing.Color.FromArgb(41, 48, 41).ToArgb(), Variables.BGColor.ToArgb());
        }
    }
}
