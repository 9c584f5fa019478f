using System.IO;
using UnityEngine;
using Xunit;

// The save that every job rests on: IronSlaysMain's game line in PlayerPrefs with its checksum.
public class SaveTests
{
	[Fact]
	public void NewGameIsSavedAndATamperedSaveIsRefused()
	{
		string prefs = Path.GetTempFileName();
		Host.Start(0, prefs, RuntimePlatform.Android);
		Assert.Equal(2000, IronSlaysMain.money);
		Assert.Equal(3, IronSlaysMain.enegy);
		string line = PlayerPrefs.GetString("IrMain");
		Assert.Contains(";2000;3;", line);

		PlayerPrefs.SetString("IrMain", line.Replace(";2000;3;", ";99999;3;"));
		Host.Start(0, prefs, RuntimePlatform.Android);
		Assert.Equal(2000, IronSlaysMain.money);
		Assert.Contains(";2000;3;", PlayerPrefs.GetString("IrMain"));
		Assert.NotEqual(line, PlayerPrefs.GetString("IrMain"));
	}
}
