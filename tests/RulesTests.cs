using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Global.Tests
{
	/// <summary>The rules the jobs rest on that need no robot.</summary>
	public class RulesTests
	{
		static string Temp(string Content)
		{
			// GetTempFileName creates the file on disk. The tests never delete these files.
			string Name = Path.GetTempFileName();
			File.WriteAllText(Name, Content);
			return Name;
		}

		[Fact]
		public void ConfigFileReadsSectionsQuotesAndComments()
		{
			ConfigFile File = new ConfigFile();
			// The last line ends in \r\n. Only the first '=' splits a line, so "x=y" stays whole
			// as the value.
			Assert.True(File.ReadString("top = 1\n# comment\n[a]\nname = \" spaced \"\nempty =\n[b]\nname = x=y\r\n"));
			Assert.Equal("1", File.Get("", "top"));
			Assert.Equal(" spaced ", File.Get("a", "name"));
			Assert.Equal("", File.Get("a", "empty"));
			Assert.Null(File.Get("a", "missing"));
			Assert.Equal("x=y", File.Get("b", "name"));
		}

		[Theory]
		[InlineData("[open\nx = 1")]
		[InlineData("[a]\nno equals sign")]
		[InlineData("[a]\nx = \"unclosed")]
		[InlineData("[a]\nx = \"")]
		[InlineData("[a]\nbad name = 1")]
		public void ConfigFileRefusesMalformedTextWhole(string Text)
		{
			ConfigFile File = new ConfigFile();
			Assert.False(File.ReadString(Text));
			// A malformed text leaves no sections behind, not even the ones read before the error.
			Assert.Equal(0, File.Sections.Count);
			string Name = Temp(Text);
			Assert.False(File.ReadFile(Name, Encoding.UTF8));
			// and the file is closed again, so it can be written
			System.IO.File.WriteAllText(Name, "");
		}

		[Fact]
		public void ConfigFileWritesWhatItReadsBack()
		{
			ConfigFile File = new ConfigFile();
			File.ReadString("a = 1\n[s]\nb = 2\n");
			File.Set("s", "b", "3");
			File.Set("new", "c", "4");
			string Name = Temp("");
			Assert.True(File.WriteFile(Name, Encoding.UTF8));
			ConfigFile Back = new ConfigFile();
			Assert.True(Back.ReadFile(Name, Encoding.UTF8));
			Assert.Equal("1", Back.Get("", "a"));
			Assert.Equal("3", Back.Get("s", "b"));
			Assert.Equal("4", Back.Get("new", "c"));
			Assert.False(new ConfigFile().ReadFile(Name + ".missing", Encoding.UTF8));
		}

		[Fact]
		public void ConsoleConfigLoadsFlagsClampsVolumeAndKeepsDefaults()
		{
			ConsoleConfig Config = new ConsoleConfig();
			// Values are clamped, so 150 becomes 100 and -5 becomes 0. "yes" counts as true but
			// "Yes" does not, so flags are case-sensitive. MotorSpeed stays a string, and an
			// absent detect-threshold keeps its default of 30.
			Assert.True(Config.Load(Temp("default-volume = 150\nalways-on-top = 1\nmotor-speed = 70\n[motion-detector]\nplay-sound = yes\nsend-mail = Yes\n[battery]\nmin-level = 20\n")));
			Assert.Equal(100, Config.Volume);
			Assert.True(Config.AlwaysOnTop);
			Assert.True(Config.PlaySound);
			Assert.False(Config.SendMail);
			Assert.Equal(20, Config.MinBatteryLevel);
			Assert.Equal("70", Config.MotorSpeed);
			Assert.Equal(30, Config.DetectThreshold);
			Assert.True(Config.Load(Temp("default-volume = -5\n")));
			Assert.Equal(0, Config.Volume);
			Assert.False(Config.Load(Temp("[broken\n")));
			// A failed Load leaves the earlier values in place.
			Assert.Equal("en", Config.Language);
		}

		[Fact]
		public void ConsoleConfigSaveKeepsTheKeysItDoesNotWrite()
		{
			string Name = Temp("default-volume = 33\n[motion-detector]\ndetect-threshold = 44\n");
			ConsoleConfig Config = new ConsoleConfig();
			Config.Load(Name);
			Config.SendMail = true;
			Config.MailTo = "me@example.org";
			Config.Language = "fr";
			// Zero must survive the round trip as a real ID.
			Config.JoypadID = 0;
			Config.Save(Name);
			ConsoleConfig Back = new ConsoleConfig();
			Back.Load(Name);
			Assert.True(Back.SendMail);
			Assert.Equal("me@example.org", Back.MailTo);
			Assert.Equal("fr", Back.Language);
			Assert.Equal(0, Back.JoypadID);
			// Save must keep keys it does not write itself, such as 33 and 44 here.
			Assert.Equal(33, Back.Volume);
			Assert.Equal(44, Back.DetectThreshold);
		}

		[Fact]
		public void StringToolsCheckWhatTheDialogsAccept()
		{
			Assert.True(StringTools.CheckEmail("me@example.org"));
			Assert.False(StringTools.CheckEmail("not-an-address"));
			Assert.True(StringTools.CheckIP("192.168.1.254"));
			Assert.False(StringTools.CheckIP("256.1.1.1"));
			Assert.True(StringTools.CheckHost("mail.example.org"));
			Assert.False(StringTools.CheckHost("-bad-"));
			Assert.True(StringTools.CheckWEPKey("0123456789"));
			// Both 10-digit and 26-digit hex keys are accepted.
			Assert.True(StringTools.CheckWEPKey("abcdefABCDEF0123456789abcd"));
			Assert.False(StringTools.CheckWEPKey("012345678g"));
			Assert.False(StringTools.CheckWEPKey("01234"));
			Assert.True(StringTools.CheckLogin("guest_1-a"));
			Assert.False(StringTools.CheckLogin("bad pass"));
			Assert.True(StringTools.CheckPassword("a.b-c_d"));
			Assert.False(StringTools.CheckPassword("a;b"));
			Assert.True(StringTools.CheckLocalUID("desk@home#1"));
			Assert.False(StringTools.CheckLocalUID("bad name!"));
			// The "\\-" in the range makes the dash literal, and the length must fall between 8
			// and 63.
			Assert.True(StringTools.CheckStringRange("key[with]$pecial.chars", "a-zA-Z0-9#\"'`{}()[]<>|_@~\\^=+\\-*/$%.,?!", 8, 63));
			Assert.False(StringTools.CheckStringRange("short", "a-z", 8, 63));
			Assert.False(StringTools.CheckStringRange("has space in it", "a-z", 8, 63));
		}

		[Fact]
		public void VersionsParseTwoToFourPartsAndBadPartsAsZero()
		{
			Assert.Equal(new Version(1, 0, 18, 0), GenericTools.GetVersion("1.0.18"));
			Assert.Equal(new Version(2, 1, 0, 0), GenericTools.GetVersion("2.1"));
			Assert.Equal(new Version(1, 2, 3, 4), GenericTools.GetVersion("1.2.3.4"));
			Assert.Equal(new Version(1, 0, 0, 0), GenericTools.GetVersion("1.x"));
			Assert.Null(GenericTools.GetVersion("1"));
			Assert.Null(GenericTools.GetVersion(""));
			Assert.True(GenericTools.GetVersion("1.0.18") >= GenericTools.GetVersion("1.0.18"));
			// The parts compare as numbers, so 2 < 18 even though "2" sorts after "18" as text.
			Assert.False(GenericTools.GetVersion("1.0.2") >= GenericTools.GetVersion("1.0.18"));
		}

		[Fact]
		public void NetworksAreSeparateOnlyWhenTheCommonMaskDiffers()
		{
			Assert.False(NetHelpers.CheckSeparateNetwork("192.168.1.0", "255.255.255.0", "192.168.1.0", "255.255.255.0"));
			Assert.True(NetHelpers.CheckSeparateNetwork("192.168.1.0", "255.255.255.0", "192.168.2.0", "255.255.255.0"));
			// The shorter /8 mask applies to both networks, and both give 10, so they are one
			// network.
			Assert.False(NetHelpers.CheckSeparateNetwork("10.0.0.0", "255.0.0.0", "10.1.0.0", "255.255.0.0"));
		}

		[Fact]
		public void HistoryWeightsDecayOnEachLoadAndDropAtZero()
		{
			string Name = Temp("");
			// The history file is UTF-16, so it is written and read with Encoding.Unicode. Each
			// load lowers a weight by one: 2 becomes 1 and is kept, while 1 becomes 0 and is
			// listed but not saved. "bad" is skipped, and a new entry gets 5.
			File.WriteAllText(Name, "[names]\nentry = 2,kept\nentry = 1,dropped\nentry = bad\n", Encoding.Unicode);
			History.Instance.Load(Name);
			History.Instance.AddEntry("names", "new");
			Assert.Equal(new[] { "kept", "dropped", "new" }, History.Instance.GetEntry("names"));
			Assert.True(History.Instance.Save(Name));
			string Saved = File.ReadAllText(Name, Encoding.Unicode);
			Assert.Contains("entry = 1,kept", Saved);
			Assert.DoesNotContain("dropped", Saved);
			Assert.Contains("entry = 5,new", Saved);
			Assert.Null(History.Instance.GetEntry("unknown"));
		}

		[Fact]
		public void RelativeTicksWrapAt32Bits()
		{
			// 0xFFFFFFFF - 0xFFFFFFF0 + 0x10 = 15 + 16 = 31.
			Assert.Equal(31u, TimeTools.GetRelativeTick(0x10, 0xFFFFFFF0));
			Assert.Equal(5u, TimeTools.GetRelativeTick(15, 10));
		}

		/// <summary>Every text the code asks for is in the shipped language file.</summary>
		[Fact]
		public void ShippedLanguageHasEveryTextTheCodeAsksFor()
		{
			// This path assumes the test binaries sit four folders below the repository root.
			string Source = Path.GetFullPath(Harness.Folder + "../../../../src/");
			var Asked = Directory.GetFiles(Source).SelectMany(f => Regex.Matches(File.ReadAllText(f), "\"((Generic|Wnd\\w+)\\.[\\w.]+\\w)\"").Cast<Match>())
				.Select(m => m.Groups[1].Value).Where(u => u != "WndConnect.RemoteName" && u != "WndLogin.Login" && u != "WndMain.Panel1.BtOk")
				.Concat(new[] { "WndConfig.LogID.0", "WndConfig.LogID.1", "WndConfig.LogID.2" }).Distinct().ToList();
			Assert.True(Localization.Instance.Load(Harness.Folder + "data/lang.cfg"));
			Localization.Instance.Use(Localization.Instance.GetLanguageIDFromTag("en"));
			// This keeps a regex that finds nothing from passing the empty check below.
			Assert.True(Asked.Count > 150);
			Assert.Equal(new string[0], Asked.Where(u => string.IsNullOrEmpty(Localization.Instance.GetUIDText(u))).ToArray());
			// The trailing space is part of the text.
			Assert.Equal("Connected to ", Localization.Instance.GetUIDText("WndMain.InfoID.7"));
			Assert.Contains(Environment.NewLine, Localization.Instance.GetUIDText("WndMain.InfoID.0"));
		}
	}
}
