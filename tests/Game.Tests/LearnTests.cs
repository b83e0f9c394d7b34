/*
 * Checks the learn pages reached from the main menu: where the cubes lie, how a tap selects or
 * deselects one, the second page with its HUD entries, and leaving through the back button. Each
 * test starts a fresh run with Play.Start and reads the screen text that Play.Do returns after its
 * last command.
 */
using UnityEngine;
using Xunit;

public class LearnTests {
	[Fact]
	public void CubesLieInRowsAndTapsSelectAndDeselectThem () {
		Play.Start ();
		// The menu buttons appear only after about a second, so clicking LearnButton must follow a
		// wait, and a second wait lets the page open.
		string screen = Play.Do ("wait 1.1", "click LearnButton", "wait 1.1");
		LearnPageManager learn = Play.Find<LearnPageManager> ("LearnPageManager");
		Assert.Contains ("text Description: " + learn.learnPageDefaultDescription, screen);
		(string name, float x, float y)[] places = {
			("RegularCube", -8.5f, 4.3f), ("BadCube", 0, 4.3f), ("SuperCube", 8.5f, 4.3f), ("HealCube", -8.5f, 2.8f), ("BlackCube", 8.5f, 2.8f), ("MagentaCube", 0, 1.3f)
		};
		foreach (var place in places) {
			Vector3 position = Play.Find<CubeSlide> (place.name).transform.position;
			// Positions are equal when the x and y differences add up to less than 0.001 world
			// units.
			Assert.Equal ((place.x, place.y), (position.x, position.y), (a, b) => Mathf.Abs (a.Item1 - b.Item1) + Mathf.Abs (a.Item2 - b.Item2) < 0.001f);
		}

		CubeSlide bad = Play.Find<CubeSlide> ("BadCube"), heal = Play.Find<CubeSlide> ("HealCube");
		screen = Play.Tap (bad);
		Assert.True (bad.isSelected);
		Assert.Contains ("text Description: " + bad.cubeDescription, screen);
		Assert.Equal ("click", SoundManager.instance.sound.clip.name);
		// Within half a second the selected cube drops from its row at 4.3 to below 1.
		Play.Do ("wait 0.5");
		Assert.True (bad.transform.position.y < 1);
		// Selecting another cube deselects the first, which then climbs back to its row at 4.3
		// within two seconds (checked to two decimals).
		Play.Tap (heal);
		Assert.True (heal.isSelected && !bad.isSelected);
		Play.Do ("wait 2");
		Assert.Equal (4.3f, bad.transform.position.y, 2);
		// Tapping the selected cube a second time deselects it and brings back the page's default
		// description.
		screen = Play.Tap (heal);
		Assert.False (heal.isSelected);
		Assert.Contains ("text Description: " + learn.learnPageDefaultDescription, screen);
	}

	[Fact]
	public void SecondPageShowsTheHudAndBackClosesBothPages () {
		Play.Start ();
		Play.Do ("wait 1.1", "click LearnButton", "wait 1.1");
		LearnPageManager learn = Play.Find<LearnPageManager> ("LearnPageManager");
		string screen = Play.Do ("click LearnUIButton");
		Assert.Contains ("button HealthInfo", screen);
		Assert.Contains ("button PauseInfo", screen);
		Assert.Contains ("button LearnCubesButton", screen);
		// The second page shows only the HUD entries, with no cubes.
		Assert.DoesNotContain ("cube ", screen);
		Assert.Contains ("text Description: " + learn.learnUIPageDefaultDescription, screen);
		LearnHUDElement health = Play.Find<LearnHUDElement> ("HealthInfo");
		Vector3 start = health.transform.localPosition;
		screen = Play.Do ("click HealthInfo", "wait 0.5");
		Assert.True (health.isSelected);
		Assert.Contains ("text Description: " + health.hudDescription, screen);
		// A selected HUD entry slides more than 100 local units to the right of its starting
		// place.
		Assert.True (health.transform.localPosition.x > start.x + 100);
		screen = Play.Do ("click HealthInfo");
		Assert.False (health.isSelected);
		Assert.Contains ("text Description: " + learn.learnUIPageDefaultDescription, screen);

		screen = Play.Do ("click LearnCubesButton");
		Assert.Contains ("cube RegularCube", screen);
		Assert.DoesNotContain ("HealthInfo", screen);
		Assert.Contains ("text Description: " + learn.learnPageDefaultDescription, screen);
		screen = Play.Do ("click BackButton");
		Assert.DoesNotContain ("Description", screen);
		Assert.DoesNotContain ("cube RegularCube", screen);
		// Back removes the whole learn page, its manager included; reopening it afterwards must
		// still let cubes be selected.
		Assert.Null (GameObject.Find ("LearnPageManager"));
		Play.Do ("wait 1.1", "click LearnButton", "wait 1.1");
		CubeSlide magenta = Play.Find<CubeSlide> ("MagentaCube");
		Assert.Contains ("text Description: " + magenta.cubeDescription, Play.Tap (magenta));
	}
}
