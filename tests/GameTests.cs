/*
 * Plays the example's menus and its gameplay scene, and checks menu state, stored progress, the
 * objective panel, soldier behaviour and corpses. Menu cases boot from scene 0 and act through
 * UIManager and StoreUIManager. Gameplay cases call Play, which writes the chosen mission, level
 * and unlocked count to PlayerPrefs and then loads scene 2 directly. Progress lives in
 * PlayerPrefs, so values set before a scene loads decide what it shows, and the keys are read back
 * after a level ends. Soldier cases fetch TerroristAI objects by name, change fields after the
 * load and in some cases before the first step, then advance time with Engine.Wait.
 */
using System.Linq;
using Greyman;
using lansaLor.Dialogues;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 14 to 18: main menu, store, objectives panel, soldier AI and corpse.
/// </summary>
public class GameTests : World
{
	/// <summary>
	/// Mission 0 is sniper and any other mission is assault, so unlocked goes to the matching
	/// TotalLevels key. level is an index: Play (1, 2, 3) brings up the objective for assault level
	/// 3, with three levels unlocked.
	/// </summary>
	static void Play (int mission, int level, int unlocked)
	{
		PlayerPrefs.SetInt ("SelectedMission", mission);
		PlayerPrefs.SetInt ("SelectedLevel", level);
		PlayerPrefs.SetInt ("TotalLevels_" + (mission == 0 ? "Sniper" : "Assault"), unlocked);
		SceneManager.LoadScene (2);
	}

	static TerroristAI Soldier (int i)
	{
		return Find<TerroristAI> ("Soldier" + i);
	}

	/// <summary>
	/// All open dialogs as "title: description", joined with '|' into one string.
	/// </summary>
	static string Dialogs ()
	{
		return string.Join ("|", System.Array.ConvertAll (Object.FindObjectsOfType<DialogueBox> (), d => d.titleTxt.text + ": " + d.descTxt.text));
	}

	[Fact]
	public void MainMenu_OpensMissionTypesLevelAndPlays ()
	{
		Boot ();
		UIManager ui = Find<UIManager> ("UIManager");
		// With fresh preferences, boot stores two missions and one unlocked level for each.
		Assert.Equal (new[] { 2, 1, 1 }, new[] { PlayerPrefs.GetInt ("TotalMissions"), PlayerPrefs.GetInt ("TotalLevels_Sniper"), PlayerPrefs.GetInt ("TotalLevels_Assault") });
		Assert.True (Find<CanvasGroup> ("MainMenu").interactable);
		ui.SelectMission (1);
		// Within 1.5 seconds, selecting assault fades the main menu out and level selection in,
		// and keeps the sniper levels hidden. The texts then read "Level: 1", "Kill the targets 1"
		// and "100".
		Engine.Wait (1.5f);
		Assert.Equal ("LevelSelection", ui.currentMenu);
		Assert.Equal (0f, Find<CanvasGroup> ("MainMenu").alpha);
		Assert.Equal (1f, Find<CanvasGroup> ("LevelSelection").alpha);
		Assert.Equal (0f, Find<CanvasGroup> ("SniperLevels").alpha);
		Assert.Equal ("Assault", ui.MissionTitleTxt.text);
		Assert.Equal ("Level: 1 Kill the targets 1 100", ui.LevelTxt.text + " " + ui.DescriptionTxt.text + " " + ui.RewardTxt.text);
		ui.quitApplication ();
		// The quit shows up as a log line, and the menu still answers afterwards: Play then loads
		// Gameplay with a Player within three seconds.
		Assert.Contains ("Application.Quit", Log);
		Find<Button> ("Play").onClick.Invoke ();
		Engine.Wait (3f);
		Assert.Contains ("Scene loaded: Gameplay", Log);
		Assert.NotNull (GameObject.Find ("Player"));
	}

	[Theory]
	[InlineData ("MoreGames", "OpenURL: https://play.google.com/store/apps/developer?id=Example+Games")]
	[InlineData ("Rateus", "OpenURL: https://play.google.com/store/apps/details?id=com.example.game")]
	[InlineData ("Privacy", "OpenURL: https://examplegames.example/privacy-policy/")]
	[InlineData ("Share", "Share (Game): Try this game!")]
	public void MainMenu_ButtonsOpenTheirPage (string button, string logged)
	{
		Boot ();
		// Each button is reached through OnButtonClick by name. The link buttons log the address
		// they open, and Share logs a post.
		Find<UIManager> ("UIManager").OnButtonClick (button);
		Assert.Contains (logged, Log);
	}

	/// <summary>
	/// Back from each menu lands on its parent, and MainMenu and the exit menu lead to each other.
	/// In the store, back from a submenu returns to the categories, and back from the categories
	/// leaves the store. In every row the store's submenu ends as Categories.
	/// </summary>
	[Theory]
	[InlineData ("ExitMenu", null, "MainMenu")]
	[InlineData ("MainMenu", null, "ExitMenu")]
	[InlineData ("MissionSelection", null, "MainMenu")]
	[InlineData ("LevelSelection", null, "MissionSelection")]
	[InlineData ("Settings", null, "MainMenu")]
	[InlineData ("MoreGames", null, "MainMenu")]
	[InlineData ("Store", "Categories", "MainMenu")]
	[InlineData ("Store", "Weapons", "Store")]
	public void Back_ReturnsToParentMenu (string menu, string submenu, string back)
	{
		Boot ();
		UIManager ui = Find<UIManager> ("UIManager");
		StoreUIManager store = Find<StoreUIManager> ("StoreUIManager");
		ui.OpenMenu (menu);
		if (submenu != null)
		{
			store.OpenSubmenu (submenu);
		}
		Find<Button> ("Back").onClick.Invoke ();
		Assert.Equal (back, ui.currentMenu);
		Assert.Equal ("Categories", store.currentSubmenu);
	}

	[Fact]
	public void MainMenu_LocksMissionsAndLevels ()
	{
		// With one mission and two sniper levels unlocked, assault is refused with a dialog and
		// the menu stays put. Sniper opens with SelectedLevel 1, the highest unlocked index.
		PlayerPrefs.SetInt ("TotalMissions", 1);
		PlayerPrefs.SetInt ("TotalLevels_Sniper", 2);
		Boot ();
		UIManager ui = Find<UIManager> ("UIManager");
		ui.SelectMission (1);
		Assert.Equal ("MainMenu", ui.currentMenu);
		ui.SelectMission (0);
		Assert.Equal (1, PlayerPrefs.GetInt ("SelectedLevel"));
		// Unlocked level buttons are white and locked ones grey. Tapping locked level 3 keeps
		// SelectedLevel and adds a dialog, while level 1 sets index 0.
		Assert.Equal (new[] { Color.white, Color.white, Color.grey }, new[] { 1, 2, 3 }.Select (i => Find<Image> ("SniperLevel" + i).color));
		Find<Button> ("SniperLevel3").onClick.Invoke ();
		Assert.Equal (1, PlayerPrefs.GetInt ("SelectedLevel"));
		Find<Button> ("SniperLevel1").onClick.Invoke ();
		Assert.Equal (0, PlayerPrefs.GetInt ("SelectedLevel"));
		Assert.Equal ("Sorry!: You have to completed previous mission|Sorry!: You have to completed previous Level", Dialogs ());
	}

	[Fact]
	public void Store_OpensSubmenuAndShowsCash ()
	{
		PlayerPrefs.SetInt ("Cash", 250);
		Boot ();
		Find<UIManager> ("UIManager").OpenMenu ("Store");
		StoreUIManager store = Find<StoreUIManager> ("StoreUIManager");
		// The store shows the stored cash when it opens. After Weapons and then Cash, Cash is the
		// only submenu of the three at full alpha. UpdateCash adds 100 to both the label and the
		// stored value.
		Assert.Equal ("250", store.CashTxt.text);
		store.OpenSubmenu ("Weapons");
		Engine.Wait (1f);
		store.OpenSubmenu ("Cash");
		Engine.Wait (1f);
		Assert.Equal ("Cash", store.currentSubmenu);
		Assert.True (Find<CanvasGroup> ("Cash").interactable);
		Assert.Equal (new[] { 0f, 1f, 0f }, System.Array.ConvertAll (store.Submenues, s => s.alpha));
		store.UpdateCash (100);
		Assert.Equal ("350", store.CashTxt.text);
		Assert.Equal (350, PlayerPrefs.GetInt ("Cash"));
	}

	[Fact]
	public void Objectives_ItemTypesSelectedObjectiveAndToggles ()
	{
		Play (1, 2, 3);
		Engine.Wait (1f);
		ObjectiveMeta meta = Find<ObjectiveMeta> ("ObjectiveMeta");
		ObjectiveItem item = Object.FindObjectOfType<ObjectiveItem> ();
		// The objective parent holds a single item, and its text gives the chosen level's target
		// count.
		Assert.Equal (1, meta._parentObj.transform.childCount);
		Assert.Equal (item.transform, meta._parentObj.transform.GetChild (0));
		Assert.Equal ("Kill the targets 3", item.textObjective.text);
		Assert.True (meta.MainObj.activeSelf && meta.titleObj.activeSelf);
		Assert.Equal (Vector3.one, meta.MainObj.transform.localScale);
		// Turning the toggle off hides both the panel and the title within 0.5 seconds. Turned
		// back on, the panel shows within 0.2 seconds, but its text differs until 0.7 seconds,
		// when it reads in full again.
		meta.toggleObj.isOn = false;
		Engine.Wait (0.5f);
		Assert.False (meta.MainObj.activeSelf || meta.titleObj.activeSelf);
		meta.toggleObj.isOn = true;
		Engine.Wait (0.2f);
		Assert.True (meta.MainObj.activeSelf);
		Assert.NotEqual ("Kill the targets 3", item.textObjective.text);
		Engine.Wait (0.5f);
		Assert.Equal ("Kill the targets 3", item.textObjective.text);
	}

	[Fact]
	public void Soldier_HitAlertsShootsAndKillsCompleteLevel ()
	{
		Play (0, 0, 1);
		Engine.Step ();
		TerroristAI s1 = Soldier (1), s2 = Soldier (2);
		FPSPlayer player = Find<FPSPlayer> ("Player");
		OffScreenIndicator indicator = Find<OffScreenIndicator> ("OffScreenIndicator");
		// Sniper level 1 has two soldiers, and the off-screen indicator tracks both from the
		// start.
		Assert.Equal (new[] { s1.transform, s2.transform }, indicator.targets);
		// A 40-damage body hit alerts soldier 1 and aims it at the player, who has lost health two
		// seconds later.
		s1.ApplyDamage (40f, Vector3.one, "Body");
		Assert.True (s1.isAlerted);
		Assert.Equal (player.transform, s1.PlayerTarget);
		Engine.Wait (2f);
		Assert.True (player.Health < 100f);
		// With both soldiers dead, the level is completed and sniper levels go from 1 to 2. The
		// hit text names the last hit, and the indicator has no targets left.
		s1.ApplyDamage (60f, Vector3.one, "Head");
		s2.ApplyDamage (100f, Vector3.one, "Leg");
		Assert.Equal (GameState.Completed, GameManager.instance.gameState);
		Assert.Equal (2, PlayerPrefs.GetInt ("TotalLevels_Sniper"));
		Assert.Equal ("Leg Shot 23", Find<Text> ("HitTxt").text);
		Assert.Empty (indicator.targets);
	}

	/// <summary>
	/// A soldier alerts when canAlertOther is set before its first step or when it is hit, but with
	/// a single target a hit does not alert it. Within a second, an alerted soldier targets the
	/// player and leaves its start point (5, 0, 12), while an unalerted one stays there.
	/// </summary>
	[Theory]
	[InlineData (2, false, false, false)]
	[InlineData (2, true, false, true)]
	[InlineData (2, false, true, true)]
	[InlineData (1, false, true, false)]
	public void Soldier_AlertsOnStartOrHitUnlessSingleTarget (int targets, bool onStart, bool hit, bool alerted)
	{
		Play (0, 0, 1);
		// Both fields are set before Engine.Step runs the first frame.
		GameManager.instance.totalTarget = targets;
		TerroristAI s = Soldier (2);
		s.canAlertOther = onStart;
		Engine.Step ();
		if (hit)
		{
			s.ApplyDamage (10f, Vector3.one, "Arm");
		}
		Engine.Wait (1f);
		Assert.Equal (alerted, s.isAlerted);
		Assert.Equal (alerted, s.PlayerTarget != null);
		Assert.Equal (alerted, s.transform.position != new Vector3 (5f, 0f, 12f));
	}

	[Fact]
	public void Soldier_PatrolsWaypointsInTurnWithStayTime ()
	{
		Play (0, 0, 1);
		TerroristAI s = Soldier (1);
		// With StayTime 1, the soldier waits at waypoint 0 for one second (index 0 at 0.9 seconds,
		// 1 at 1.1). It walks to the second waypoint, 6 units along z, and arrives within about
		// four seconds. It then waits another second and heads back to index 0.
		s.StayTime = 1f;
		Vector3 p1 = s.transform.position, p2 = p1 + new Vector3 (0f, 0f, 6f);
		Engine.Wait (0.9f);
		Assert.Equal (0, s.indexOfPosition);
		Engine.Wait (0.2f);
		Assert.Equal (1, s.indexOfPosition);
		Assert.Equal (p2, s.agent.destination);
		Engine.Wait (4f);
		Assert.True (Vector3.Distance (s.transform.position, p2) < 0.5f);
		Assert.Equal (1, s.indexOfPosition);
		Engine.Wait (1f);
		Assert.Equal (0, s.indexOfPosition);
		Assert.Equal (p1, s.agent.destination);
	}

	[Fact]
	public void Soldier_FollowerRunsAtPlayerOutOfRange ()
	{
		Play (0, 0, 1);
		TerroristAI s = Soldier (2);
		// runSpeed is set before the first step. Once alerted, the soldier runs at that speed
		// toward the player and is within 12 units after half a second. When the player jumps to z
		// 40, the destination follows on the next step.
		s.runSpeed = 4f;
		Engine.Step ();
		Transform player = Find<Transform> ("Player");
		s.setAlert ();
		Engine.Wait (0.5f);
		Assert.Equal (player.position, s.agent.destination);
		Assert.Equal (4f, s.agent.speed);
		Assert.True (Vector3.Distance (s.transform.position, player.position) < 12f);
		player.position = new Vector3 (0f, 0f, 40f);
		Engine.Step ();
		Assert.Equal (player.position, s.agent.destination);
	}

	[Fact]
	public void Soldier_ShotsNeedClearRayThenMovesToNextWaypoint ()
	{
		Play (0, 0, 1);
		Engine.Step ();
		TerroristAI s = Soldier (1);
		FPSPlayer player = Find<FPSPlayer> ("Player");
		// While a wall with a collider stands at (-2.5, 1, 5.7), no shot reaches the player. Once
		// the wall is removed, the player is hit within a second, and 1.2 seconds later the
		// soldier moves on to waypoint 1.
		GameObject wall = new GameObject ("Wall", typeof(Collider));
		wall.transform.position = new Vector3 (-2.5f, 1f, 5.7f);
		s.setAlert ();
		Engine.Wait (1f);
		Assert.Equal (100f, player.Health);
		Object.Destroy (wall);
		Engine.Wait (1f);
		Assert.True (player.Health < 100f);
		Assert.Equal (0, s.indexOfPosition);
		Engine.Wait (1.2f);
		Assert.Equal (1, s.indexOfPosition);
		Assert.Equal (s._totalWaypoints[1], s.agent.destination);
	}

	[Theory]
	[InlineData (true)]
	[InlineData (false)]
	public void Soldier_DiesOnceByRagdollOrAnimation (bool ragdoll)
	{
		Play (0, 0, 1);
		Engine.Step ();
		TerroristAI s = Soldier (1);
		s.RagdollDeaTh = ragdoll;
		// The head shot kills, and the second hit on the dead soldier changes nothing, so the hit
		// text still names the head. The soldier leaves the indicator, and the level keeps playing
		// while soldier 2 lives.
		s.ApplyDamage (100f, new Vector3 (0f, 0f, 2f), "Head");
		s.ApplyDamage (100f, Vector3.one, "Leg");
		Assert.True (s.isDead);
		Assert.Equal ("Head Shot 23", Find<Text> ("HitTxt").text);
		Assert.DoesNotContain (s.transform, Find<OffScreenIndicator> ("OffScreenIndicator").targets);
		Assert.Equal (GameState.Playing, GameManager.instance.gameState);
		Engine.Step ();
		// With a ragdoll, the soldier is replaced by a DeadBody clone within one step, and both of
		// its rigid bodies move at (0, 0, 50) for the (0, 0, 2) hit vector. Without one, the Dead
		// animation plays, and the soldier is removed between 4.8 and 5.0 seconds later. s == null
		// relies on Unity's check for destroyed objects.
		if (ragdoll)
		{
			Assert.True (s == null);
			Rigidbody[] parts = GameObject.Find ("DeadBody(Clone)").GetComponentsInChildren<Rigidbody> ();
			Assert.Equal (2, parts.Length);
			Assert.All (parts, r => Assert.Equal (new Vector3 (0f, 0f, 50f), r.velocity));
		}
		else
		{
			Assert.True (s.animator.GetCurrentAnimatorStateInfo (0).IsName ("Dead"));
			Engine.Wait (4.8f);
			Assert.False (s == null);
			Engine.Wait (0.2f);
			Assert.True (s == null);
		}
		Soldier (2).ApplyDamage (100f, Vector3.one, "Head");
		Assert.Equal (GameState.Completed, GameManager.instance.gameState);
	}

	[Fact]
	public void Soldier_FrozenHoldsAndHoldsFire ()
	{
		Play (0, 0, 1);
		Engine.Step ();
		TerroristAI s1 = Soldier (1), s2 = Soldier (2);
		FPSPlayer player = Find<FPSPlayer> ("Player");
		Vector3 at = s2.transform.position;
		// Both soldiers are alerted and then frozen. For a second neither shoots and soldier 2
		// stays where it was; once unfrozen, shooting and movement resume.
		s1.setAlert ();
		Engine.Wait (0.5f);
		s2.setAlert ();
		s1.setFreez (true);
		s2.setFreez (true);
		float health = player.Health;
		Engine.Wait (1f);
		Assert.Equal (health, player.Health);
		Assert.Equal (at, s2.transform.position);
		s1.setFreez (false);
		s2.setFreez (false);
		Engine.Wait (1f);
		Assert.True (player.Health < health);
		Assert.NotEqual (at, s2.transform.position);
	}

	[Theory]
	[InlineData (GameState.Completed)]
	[InlineData (GameState.Failed)]
	public void Soldiers_StandDownAtGameEnd (GameState end)
	{
		Play (0, 0, 1);
		Engine.Step ();
		TerroristAI s = Soldier (1);
		FPSPlayer player = Find<FPSPlayer> ("Player");
		// At 50 damage per shot the player dies within the first second and the level fails. At 1
		// per shot, the player holds 97 after the state is set to Completed at one second. Either
		// way the soldier stands down and no more health is lost.
		s.PlayerDamageApply = end == GameState.Failed ? 50f : 1f;
		s.setAlert ();
		Engine.Wait (1f);
		if (end == GameState.Completed)
		{
			GameManager.instance.gameState = end;
		}
		Engine.Wait (0.1f);
		float health = player.Health;
		Engine.Wait (1f);
		Assert.Equal (end, GameManager.instance.gameState);
		Assert.False (s.isAlerted);
		Assert.Equal (health, player.Health);
		Assert.Equal (end == GameState.Failed ? 0f : 97f, health);
	}

	[Theory]
	[InlineData (0, 0, 2, 2)]
	[InlineData (1, 1, 2, 3)]
	[InlineData (1, 2, 3, 3)]
	public void Level_UnlocksNextOnlyFromHighestUpToLast (int mission, int level, int unlocked, int after)
	{
		Play (mission, level, unlocked);
		Engine.Step ();
		Soldier (1).ApplyDamage (100f, Vector3.one, "Head");
		Soldier (2).ApplyDamage (100f, Vector3.one, "Head");
		Assert.Equal (GameState.Completed, GameManager.instance.gameState);
		Assert.Equal (after, PlayerPrefs.GetInt ("TotalLevels_" + (mission == 0 ? "Sniper" : "Assault")));
	}

	[Fact]
	public void Corpse_PlaysOneDeathSoundAndGoesAfterDeadTime ()
	{
		Play (0, 0, 1);
		Engine.Step ();
		Soldier (1).ApplyDamage (100f, Vector3.one, "Head");
		Engine.Step ();
		GameObject body = GameObject.Find ("DeadBody(Clone)");
		// Exactly one death clip from the corpse's DeadSounds list is played. The body is still
		// present at 2.9 seconds and gone at 3.1; the check relies on Unity's bool conversion of a
		// destroyed object.
		AudioClip clip = Assert.Single (body.GetComponent<AudioSource> ().played);
		Assert.Contains (clip, body.GetComponent<TerroristDead> ().DeadSounds);
		Engine.Wait (2.9f);
		Assert.True (body);
		Engine.Wait (0.2f);
		Assert.False (body);
	}
}
