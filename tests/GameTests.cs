using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads a scene of the example and plays it through the engine stand-in's host.
public class GameTests {
	/// <summary>
	/// Returns null for the main menu, which has no MapObj.
	/// </summary>
	static updateLevel Load(string scene) {
		Scenes.Register();
		// Scores would otherwise carry over from an earlier test through the static store.
		PlayerPrefs.DeleteAll();
		Host.Load(scene);
		Scenes.Run(Scenes.Frame);
		return GameObject.Find("MapObj")?.GetComponent<updateLevel>();
	}

	static T Get<T>(string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>
	/// Reads a private field by reflection; a wrong name makes GetField return null, and the call
	/// then throws.
	/// </summary>
	static T Field<T>(object script, string name) {
		return (T)script.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(script);
	}

	static truckControll Truck { get { return GameObject.FindGameObjectWithTag("Player").GetComponent<truckControll>(); } }

	/// <summary>
	/// Drives the truck into hitching reach, presses the hitch button and gives the scripts five
	/// frames to react.
	/// </summary>
	static void Hitch(GameObject trailer) {
		Scenes.Drive(Truck, trailer.transform.position + Scenes.Hitch);
		Truck.ConnectTrailer();
		Scenes.Run(0.1f);
	}

	static Vector3 At(string name) {
		return GameObject.Find(name).transform.position;
	}

	[Fact]
	public void MainMenuTurnsTheTruckAndTheClickOpensTheLevelList() {
		// A paused time scale is set first, to check that the main menu puts it back to 1.
		Time.timeScale = 0;
		Load("MainMenu");
		Scenes.Run(1);
		Assert.Equal(1, Time.timeScale);
		// One second at _speed 30 should give about 30 degrees; the range allows for the frame
		// count's float drift.
		Assert.InRange(GameObject.Find("menuTruck").transform.rotation.eulerAngles.y, 25, 35);
		Get<goToLevelList>("play").OnPointerClick(null);
		Scenes.Run(Scenes.Frame);
		Assert.Equal("SelectLevel", Application.loadedLevelName);
	}

	[Fact]
	public void SetVtxColorPaintsEveryVertex() {
		Load("MainMenu");
		Assert.All(Get<MeshFilter>("menuTruck").mesh.colors, c => Assert.Equal(new Color(1, 0, 0, 1), c));
		Assert.Equal(8, Get<MeshFilter>("menuTruck").mesh.colors.Length);
	}

	[Fact]
	public void HudShowsTimeCompleteTextAndLivesLostAsTimePasses() {
		updateLevel level = Load("Level_1");
		Assert.Equal("Level complete!", level._textComplete.text);
		// Level_1's limit in the levelTiming array is 20 seconds. The assertions expect one life
		// lost just past it, another ten seconds later, and then no more.
		Scenes.Run(20);
		Assert.Equal("20", level._textTime.text);
		Assert.Equal(3, level._life);
		Scenes.Run(1);
		Assert.Equal(2, level._life);
		Assert.Equal(Color.black, level._lifeImages[2].color);
		Scenes.Run(10);
		Assert.Equal(1, level._life);
		Scenes.Run(30);
		Assert.Equal(1, level._life);

		CultureInfo culture = CultureInfo.CurrentUICulture;
		CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
		try {
			Assert.Equal("Уровень пройден!", Load("Level_1")._textComplete.text);
		} finally {
			CultureInfo.CurrentUICulture = culture;
		}
	}

	[Fact]
	public void StopInTheFinishCompletesTheLevel() {
		updateLevel level = Load("Level_1");
		Scenes.Play();
		Assert.True(level.levelComplete);
		Assert.True(GameObject.Find("levelMenu").activeSelf);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(3, PlayerPrefs.GetInt("level_1"));
		Assert.All(Enumerable.Range(1, 3), i => Assert.Equal(Color.yellow, Get<Image>("Piston" + i).color));
	}

	[Theory]
	[InlineData(1, 2, 2)]	// a star a life
	[InlineData(7, 2, 3)]	// levels 7 to 9 give three
	public void StarsComeFromLivesAndTheBestIsKept(int n, int lives, int stars) {
		updateLevel level = Load("Level_" + n);
		// A lower stored best is replaced. On the second pass, a stored 3 with only one life left
		// stays 3.
		PlayerPrefs.SetInt("level_" + n, 1);
		level._life = lives;
		Scenes.Play();
		Assert.Equal(stars, Enumerable.Range(1, 3).Count(i => Get<Image>("Piston" + i).color.Equals(Color.yellow)));
		Assert.Equal(stars, PlayerPrefs.GetInt("level_" + n));

		level = Load("Level_" + n);
		PlayerPrefs.SetInt("level_" + n, 3);
		level._life = 1;
		Scenes.Play();
		Assert.Equal(3, PlayerPrefs.GetInt("level_" + n));
	}

	[Fact]
	public void FinishIsRefusedTooFastWithoutTrailerWithEmptyBayOrOnAWall() {
		updateLevel level = Load("Level_1");
		Hitch(GameObject.Find("trailer"));
		// A truck still moving at 5 is refused at the finish.
		Truck.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 5);
		Scenes.Drive(Truck, At("finish"));
		Assert.False(level.levelComplete);

		level = Load("Level_1");
		// No trailer hitched.
		Scenes.Drive(Truck, At("finish"));
		Assert.False(level.levelComplete);

		level = Load("Level_5");
		// Level_5's bay is still empty.
		Scenes.Drive(Truck, At("finish"));
		Assert.False(level.levelComplete);

		level = Load("Level_1");
		// With the wall inside the finish zone, the truck stays in contact with it there.
		GameObject.Find("wall").transform.position = At("finish");
		Hitch(GameObject.Find("trailer"));
		Scenes.Drive(Truck, At("finish"));
		Assert.True(Truck.isColliding);
		Assert.False(GameObject.Find("Canvas").transform.Find("levelMenu").gameObject.activeSelf);
	}

	[Fact]
	public void MenuButtonsPauseResumeAndChangeLevel() {
		updateLevel level = Load("Level_1");
		truckControll truck = Truck;
		// Reverse gear starts the beep, so the test can check that pausing stops it and resuming
		// starts it again.
		truck.SetGear(0);
		level.SetPause();
		Assert.Equal(0, Time.timeScale);
		Assert.False(Field<AudioSource>(truck, "_engineAudioSource").isPlaying);
		Assert.False(Field<AudioSource>(truck, "_beepAudioSource").isPlaying);
		level.SetPause();
		Assert.Equal(1, Time.timeScale);
		Assert.True(Field<AudioSource>(truck, "_engineAudioSource").isPlaying);
		Assert.True(Field<AudioSource>(truck, "_beepAudioSource").isPlaying);

		// Before completion, nextLevel loads nothing, so the same script instance remains.
		level.nextLevel();
		Scenes.Run(Scenes.Frame);
		Assert.Same(level, GameObject.Find("MapObj").GetComponent<updateLevel>());
		level.reloadLevel();
		Scenes.Run(0.1f);
		Assert.NotSame(level, level = GameObject.Find("MapObj").GetComponent<updateLevel>());
		Scenes.Play();
		level.nextLevel();
		Scenes.Run(Scenes.Frame);
		Assert.Equal("Level_2", Application.loadedLevelName);

		// Level 9 is the last, so nextLevel stays on it.
		level = Load("Level_9");
		Scenes.Play();
		level.nextLevel();
		Scenes.Run(Scenes.Frame);
		Assert.Equal("Level_9", Application.loadedLevelName);
		level.levelsList();
		Scenes.Run(Scenes.Frame);
		Assert.Equal("SelectLevel", Application.loadedLevelName);
	}

	[Fact]
	public void HitchAndReleaseTheTrailer() {
		Load("Level_1");
		GameObject trailer = GameObject.Find("trailer");
		Hitch(trailer);
		Assert.True(Truck.trailerConnect);
		Assert.Same(Truck.GetComponent<Rigidbody>(), trailer.GetComponent<ConfigurableJoint>().connectedBody);
		Assert.True(GameObject.Find("flare1").activeSelf);
		// Two seconds give the feet time to move from their built local height of 0.5.
		Scenes.Run(2);
		Assert.True(At("feet").y <= 0.05f);

		Truck.ConnectTrailer();
		Scenes.Run(2);
		Assert.False(Truck.trailerConnect);
		Assert.Null(trailer.GetComponent<ConfigurableJoint>().connectedBody);
		Assert.False(GameObject.Find("truck").transform.Find("flare1").gameObject.activeSelf);
		Assert.True(At("feet").y > 0.4f);

		// After one frame, the wheel mesh is expected to follow its collider's world pose.
		GameObject.Find("wheelCollider2").transform.position = new Vector3(5, 1, 2);
		Scenes.Run(Scenes.Frame);
		Assert.Equal(new Vector3(5, 1, 2), At("wheel2"));
	}

	[Fact]
	public void HitsCostLivesAndTheLastReloadsTheLevel() {
		updateLevel level = Load("Level_1");
		// Driving back to the origin ends the contact, so the next hit counts again.
		Scenes.Drive(Truck, At("wall"));
		Assert.True(Truck.isColliding);
		Assert.Equal(2, level._life);
		Scenes.Drive(Truck, new Vector3());
		Assert.False(Truck.isColliding);
		level._life = 1;
		Scenes.Drive(Truck, At("wall"));
		Assert.NotSame(level, GameObject.Find("MapObj").GetComponent<updateLevel>());

		level = Load("Level_1");
		level._life = 1;
		// The trailer's hit takes the last life without truckControll's immediate reload, and the
		// level reloads only within the following 0.3 seconds.
		GameObject.Find("trailer").transform.position = At("wall");
		Scenes.Run(0.3f);
		Assert.Equal(0, level._life);
		Assert.Same(level, GameObject.Find("MapObj").GetComponent<updateLevel>());
		Scenes.Run(0.3f);
		Assert.NotSame(level, GameObject.Find("MapObj").GetComponent<updateLevel>());
	}

	[Fact]
	public void TrailerWhollyInABayOccupiesIt() {
		Load("Level_5");
		trailerParking bay = Get<trailerParking>("bay0");
		Hitch(GameObject.Find("trailer"));
		// Standing at the bay's centre, the 10-long trailer lies inside the 14-long bay. Moved 3
		// along z, it reaches 3+5 = 8 past the centre, beyond the bay's 7, and the bay counts as
		// empty.
		Scenes.Drive(Truck, At("bay0") + Scenes.Hitch);
		Assert.True(bay.isNotEmpty);
		Scenes.Drive(Truck, At("bay0") + Scenes.Hitch + new Vector3(0, 0, 3));
		Scenes.Run(1);
		Assert.False(bay.isNotEmpty);
		Scenes.Drive(Truck, At("bay0") + Scenes.Hitch);
		Scenes.Run(1);
		Assert.True(bay.isNotEmpty);
		Scenes.Drive(Truck, new Vector3());
		// Pulling the hitched trailer out empties the bay.
		Assert.False(bay.isNotEmpty);
	}

	[Fact]
	public void Level9CountsDownBlinksBaysAndShowsTheArrow() {
		updateLevel level = Load("Level_9");
		Scenes.Run(1);
		// Level 9 counts down from its time of 90, so 89 after one second, and hides the life
		// icons.
		Assert.Equal("89", level._textTime.text);
		Assert.False(level._lifeImages[0].enabled);
		Assert.False(GameObject.Find("pointArrow1"));
		Hitch(GameObject.Find("trailer"));
		Material mesh = GameObject.Find("bay0").transform.Find("mesh").GetComponent<Renderer>().material;
		Color before = mesh.color;
		// While a trailer is hitched, the bay's colour changes between frames.
		Scenes.Run(0.3f);
		Assert.NotEqual(before, mesh.color);

		Truck.ConnectTrailer();
		// Releases the trailer so that Play's first press hitches it again, then parks it.
		Scenes.Play();
		Assert.Equal(Color.green, mesh.color);
		Assert.True(GameObject.Find("pointArrow1"));

		level = Load("Level_9");
		// The level is still loaded at 89.5 seconds and reloads within one more second, once the
		// countdown runs out.
		Scenes.Run(89.5f);
		Assert.Same(level, GameObject.Find("MapObj").GetComponent<updateLevel>());
		Scenes.Run(1);
		Assert.NotSame(level, GameObject.Find("MapObj").GetComponent<updateLevel>());
	}
}
