/*
 * Checks the title screen, the move into the factory, and the main save line IrMain with its
 * checksum. The save check writes money directly and restarts on the same prefs file to read it
 * back. The tamper check edits the money in IrMain by hand, then checks that the next launch
 * discards it.
 */
using System.IO;
using UnityEngine;
using Xunit;

// Launch, title and the save everything rests on (IronSlaysMain's line in PlayerPrefs with its checksum),
// then Start to the factory.
public class LaunchTests
{
	[Fact]
	public void TitleShowsAndASaveLoadsBack()
	{
		string prefs = Play.Start();
		string title = Play.Do("show");
		Assert.Contains("StartButton: start_button", title);
		Assert.Contains("Logo: logo", title);
		Assert.Contains("factory Open", title);

		IronSlaysMain.money = 1500;
		// The wait gives the game time to write its save; restarting on the same prefs path then
		// reads 1500 back.
		Play.Do("wait 21");
		Play.Start(0, prefs);
		Assert.Equal(1500, IronSlaysMain.money);
		Assert.Contains("money 1500, energy 3", Play.Do("show"));
	}

	[Fact]
	public void StartGoesToTheFactory()
	{
		Play.Start();
		string factory = Play.Do("click StartButton", "wait 6");
		Assert.Contains("factory ChooseRobot", factory);
		Assert.Contains("BodyButton: body_button", factory);
		Assert.DoesNotContain("StartButton: start_button", factory);
	}

	[Fact]
	public void NewGameIsSavedAndATamperedSaveIsRefused()
	{
		string prefs = Path.GetTempFileName();
		Host.Start(0, prefs, RuntimePlatform.Android);
		Assert.Equal(2000, IronSlaysMain.money);
		Assert.Equal(3, IronSlaysMain.enegy);
		string line = PlayerPrefs.GetString("IrMain");
		Assert.Contains(";2000;3;", line);

		// Only the money is changed, so the checksum stored in the line no longer matches.
		PlayerPrefs.SetString("IrMain", line.Replace(";2000;3;", ";99999;3;"));
		Host.Start(0, prefs, RuntimePlatform.Android);
		// The changed line is refused: money goes back to the new-game 2000, and a fresh line is
		// written in place of the original.
		Assert.Equal(2000, IronSlaysMain.money);
		Assert.Contains(";2000;3;", PlayerPrefs.GetString("IrMain"));
		Assert.NotEqual(line, PlayerPrefs.GetString("IrMain"));
	}
}
