/*
 * Tests that SaveLoad round-trips high scores and settings through files under
 * Application.persistentDataPath, and that Load throws InvalidDataException when a file's leading
 * count is -1 or 4097.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveLoadTests {
	[Fact]
	public void SaveThenLoadGivesBackScoresAndSettings () {
		// Each test points the data path at a new temp directory, so no run reads files left by
		// another.
		Application.persistentDataPath = Directory.CreateTempSubdirectory ().FullName;
		SaveLoad.savedHighScoresList = new List<int> { 5, 60, 700, 8000 };
		SaveLoad.savedSettingsList0 = new List<float> { 0.25f, 0.75f };
		SaveLoad.savedSettingsList1 = new List<bool> { false, true, false };
		SaveLoad.savedSettingsSong = 1;
		SaveLoad.Save ();
		// Clearing in-memory values after Save means the assertions pass only if Load restores
		// them from disk.
		SaveLoad.savedHighScoresList = new List<int> ();
		SaveLoad.savedSettingsSong = 0;

		SaveLoad.Load (0);
		SaveLoad.Load (1);

		Assert.Equal (new[] { 5, 60, 700, 8000 }, SaveLoad.savedHighScores);
		Assert.Equal (new[] { 0.25f, 0.75f }, SaveLoad.savedSettings0);
		Assert.Equal (new[] { false, true, false }, SaveLoad.savedSettings1);
		Assert.Equal (1, SaveLoad.savedSettingsSong);
	}

	[Theory]
	[InlineData (-1)]
	[InlineData (4097)]
	public void CountOutOfRangeIsRefused (int count) {
		Application.persistentDataPath = Directory.CreateTempSubdirectory ().FullName;
		foreach (string file in new[] { "saveScore.pcs", "settings.pcs" }) {
			using (BinaryWriter writer = new BinaryWriter (File.Create (Path.Combine (Application.persistentDataPath, file)))) {
				// Each file holds only a leading int count, with no data after it.
				writer.Write (count);
			}
		}

		Assert.Throws<InvalidDataException> (() => SaveLoad.Load (0));
		Assert.Throws<InvalidDataException> (() => SaveLoad.Load (1));
	}
}
