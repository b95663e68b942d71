/*
 * Plays missions in the office environment scene: most tests open a mode and level with
 * Play.Mission, drive the game through HUD taps, moved players, simulated input and Program.Run
 * command strings, advance time with Host.Run or Host.Step, and check enemies, doors, camera, tank
 * wheels and saved progress. Enemies are looked up by tag each time they are needed, so spawns and
 * kills show up at once, and the index-based asserts rely on the order of that lookup. Progress,
 * the selected mode and level, and flags such as isAttackStart are static and are read straight
 * from PreferenceManager and Constants. The later group pins the rules the missions rest on: which
 * kills end a level, the survival cap, chase and attack distances, death handled once, door and
 * explosion ranges, tank turning and text wrapping.
 */
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Missions in "office environment", the camera, the tank and the helpers.
/// </summary>
public class MissionTests
{
    static GameObject[] Enemies()
    {
        return GameObject.FindGameObjectsWithTag(Constants.TANK3D_TAG_ENEMY);
    }

    /// <summary>
    /// Loading level 1 of the normal mode places the layout from the level file and leaves the
    /// enemies idle until the start button.
    /// </summary>
    [Fact]
    public void LevelFilePlacesTheMissionAndStartButtonEnablesEnemies()
    {
        EnemySpawnManager spawn = Play.Mission(Constants.GAME_MODE.NORMAL, 1);
        // These positions are the ones later tests walk to: the first checkpoint at z 8 and the
        // locked door at z 14.
        Assert.Equal(Vector3.zero, GameObject.Find("PlayerPosition").transform.position);
        Assert.Equal(new Vector3(0, 0, 8), spawn.inital_checkPoint.transform.position);
        Assert.Equal(new Vector3(0, 0, 14), spawn.LockedDoor.transform.position);
        Assert.Equal(180f, spawn.safeArea.transform.eulerAngles.y, 1);
        Assert.True(spawn.Key.activeSelf);
        Assert.False(spawn.Grenade.activeSelf);
        // The mission text is the level description wrapped at 35 characters, the rule pinned by
        // the last test.
        Assert.Equal(Constants.ResolveTextSize(spawn.def.levelDescription, 35), Play.Text("MissionText"));
        Assert.True(Play.Get<NavMeshAgent>("Player").enabled);

        GameObject[] enemies = Enemies();
        // The level file gives two enemies: 100 and 120 health, hit damage 2 and 3, and the second
        // drops a health bonus and starts angry.
        Assert.Equal(new[] { 100f, 120f }, enemies.Select(e => e.GetComponent<HealthController>().health));
        Assert.Equal(new[] { 2, 3 }, enemies.Select(e => e.GetComponent<AttackAnimationEventReciever>().weapon.hitDamage));
        Assert.Equal(Bonus.BonusType.HEALTH, enemies[1].GetComponent<HealthController>().dropType);
        Assert.True(enemies[1].GetComponent<Animator>().GetBool("IsAngry"));
        Assert.All(enemies, e => Assert.False(e.GetComponent<AIController>().isEnabled));

        // The start tap sets isAttackStart and enables the AI of each enemy found, before any
        // frame passes.
        Play.Tap("HUD", "OnMissionStartPressed");
        Assert.True(Constants.isAttackStart);
        Assert.All(enemies, e => Assert.True(e.GetComponent<AIController>().isEnabled));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SurvivalSpawnsEveryTwoSecondsOnceStartedUntilThePlayerDies()
    {
        Play.Mission(Constants.GAME_MODE.SURVIVAL, 1);
        // Survival hides the wife and spawns nothing before the start tap, even after 3 s.
        Assert.False(Play.Active("Wife"));
        Host.Run(3f);
        Assert.Empty(Enemies());

        Play.Tap("HUD", "OnMissionStartPressed");
        // Spawns come every 2 s from the start tap, so 4.1 s gives two, each with its AI already
        // on.
        Host.Run(4.1f);
        Assert.Equal(2, Enemies().Length);
        Assert.All(Enemies(), e => Assert.True(e.GetComponent<AIController>().isEnabled));

        // Once the player's health is 0 spawning stops: after a 2.1 s settle the count holds
        // through another 4.1 s.
        Play.Get<HealthController>("Player").health = 0;
        Host.Run(2.1f);
        int spawned = Enemies().Length;
        Host.Run(4.1f);
        Assert.Equal(spawned, Enemies().Length);
    }

    [Fact]
    public void EnemyChasesWithinRunThresholdAttacksUpCloseAndGoesHome()
    {
        Play.Mission(Constants.GAME_MODE.NORMAL, 1);
        GameObject enemy = Enemies()[0];
        NavMeshAgent agent = enemy.GetComponent<NavMeshAgent>();
        Vector3 home = enemy.transform.position;
        Play.Tap("HUD", "OnMissionStartPressed");
        // Two frames after start, with the player far away, the enemy's destination is its own
        // start point.
        Host.Step(2);
        Assert.Equal(home, agent.destination);

        // At 1.5 units the enemy chases to the player's spot and is inside its dodge area and
        // attacking, as attacks begin within 2 units.
        Play.MovePlayer(home + new Vector3(-1.5f, 0, 0));
        Host.Step(10);
        Assert.Equal(home + new Vector3(-1.5f, 0, 0), agent.destination);
        Assert.True(enemy.GetComponent<EnemyController>().isInsideDodgeArea);
        Assert.True(enemy.GetComponent<AIController>().isAttacking);

        // At 30 units away it gives up and heads back to its start point.
        Play.MovePlayer(new Vector3(-30, 0, 0));
        Host.Step(10);
        Assert.Equal(home, agent.destination);
    }

    [Fact]
    public void HitsLowerHealthPlaySoundsAndAnimateAndAWeaponHurtsThePlayer()
    {
        Play.Mission(Constants.GAME_MODE.NORMAL, 1);
        GameObject enemy = Enemies()[0];
        HealthController enemyHealth = enemy.GetComponent<HealthController>();
        // 30 damage takes 100 health to 70 and sets hudOverride, which is expected to clear within
        // 1.2 s.
        enemyHealth.getHitWithDamage(30, 1);
        Assert.Equal(70f, enemyHealth.health);
        Assert.Contains(enemyHealth.hitSound, enemy.GetComponent<AudioSource>().played);
        Assert.Contains("GotHit", enemy.GetComponent<Animator>().firedTriggers);
        Assert.True(enemy.GetComponent<AIController>().hudOverride);
        Host.Run(1.2f);
        Assert.False(enemy.GetComponent<AIController>().hudOverride);

        HealthController player = Play.Get<HealthController>("Player");
        // 25 damage leaves the player at 75 of 100, shown as a health bar scaled to 0.75.
        player.getHitWithDamage(25, 0);
        Assert.Equal(0.75f, GameObject.Find("HealthBar").transform.localScale.x, 3);

        // Standing in front of the player, the enemy's weapon meets him.
        enemy.transform.rotation = Quaternion.identity;
        enemy.transform.position = new Vector3(0, 0, -0.8f);
        // Two frames allow one hit from this enemy's weapon: 75 - 2 = 73, 2 being its hit damage
        // from the level file.
        Host.Step(2);
        Assert.Equal(73f, player.health);

        // 100 more damage kills the player, marks the controller dead and shows the level-failed
        // panel.
        player.getHitWithDamage(100, 0);
        Assert.True(Play.Get<Controller3DExample>("Player").isDead);
        Assert.True(Play.Active("LevelFailed"));
    }

    [Fact]
    public void KillsCountDropBonusesRemoveBodiesAndTheLastCompletesAKillAllLevel()
    {
        Play.Mission(Constants.GAME_MODE.NORMAL, 5);
        GameObject[] enemies = Enemies();
        // Level 5 is a kill-all level. 200 damage kills the first enemy at once: one kill counted,
        // a 150 cash bonus dropped, its AI disabled and animator State 2.
        enemies[0].GetComponent<HealthController>().getHitWithDamage(200, 1);
        Assert.Equal("1", Play.Text("Killed"));
        Assert.Equal(150, Play.Get<Bonus>("CashBonus(Clone)").value);
        Assert.False(enemies[0].GetComponent<AIController>().enabled);
        Assert.Equal(2, enemies[0].GetComponent<Animator>().GetInteger("State"));
        // Blood shows after about a second, and one kill of two does not complete the level.
        Host.Run(1.1f);
        Assert.True(enemies[0].GetComponent<bloodSpillScript>().blood.activeSelf);
        Assert.False(Play.Active("LevelComplete"));

        // The last kill completes the level and raises escape progress to 6; 6.1 s later the first
        // body has been destroyed, which the == null check reports.
        enemies[1].GetComponent<HealthController>().getHitWithDamage(200, 1);
        Assert.True(Play.Active("LevelComplete"));
        Assert.Equal(6, PreferenceManager.getEscapeLevel());
        Host.Run(6.1f);
        Assert.True(enemies[0] == null);
    }

    [Fact]
    public void CheckpointsComputerRoomAndCctvThenTheEscapeCompletesTheLevel()
    {
        Play.Mission(Constants.GAME_MODE.NORMAL, 1);
        // Reaching z 8 passes the first checkpoint and picks up the key; z 30 is the escape, which
        // completes level 1, raises progress to 2 and sends the wife to the exit at z 40.
        Play.MovePlayer(new Vector3(0, 0, 8));
        Assert.True(Play.Active("KeyIcon"));
        Assert.True(Constants.initalReached);
        Play.MovePlayer(new Vector3(0, 0, 30));
        Assert.True(Play.Active("LevelComplete"));
        Assert.Equal(2, PreferenceManager.getEscapeLevel());
        Assert.Equal(new Vector3(0, 0, 40), Play.Get<NavMeshAgent>("Wife").destination);

        Play.Mission(Constants.GAME_MODE.NORMAL, 4);
        Assert.False(Constants.ComputerRoomReached);
        // In level 4, stepping to (5, 0, 10) raises every enemy's run threshold to 50 and plays
        // one sound on the player; reaching (-10, 0, 10) counts as the computer room and switches
        // off its light, the cameras and the locked door.
        Play.MovePlayer(new Vector3(5, 0, 10));
        Assert.All(Enemies(), e => Assert.Equal(50f, e.GetComponent<AIController>().runThreshold));
        Assert.Single(Play.Get<AudioSource>("Player").played);
        Play.MovePlayer(new Vector3(-10, 0, 10));
        Assert.True(Constants.ComputerRoomReached);
        Assert.False(Play.Active("ComputerLight"));
        Assert.False(Play.Active("CCTVCameras"));
        Assert.False(Play.Active("LockedDoor"));
    }

    [Fact]
    public void UnlockButtonOpensTheNearDoorAndAnExplosionBlowsTheBlockedDoor()
    {
        EnemySpawnManager spawn = Play.Mission(Constants.GAME_MODE.NORMAL, 1);
        // At z 12 the player is 2 units from the door at z 14, inside the 3-unit range, so the tap
        // opens it and sets the wife moving.
        Play.MovePlayer(new Vector3(0, 0, 12));
        Play.Tap("UnlockButton", "OpenTheDoor");
        Assert.False(spawn.LockedDoor.activeSelf);
        Assert.True(Constants.DoorOpened);
        Assert.True(Play.Active("DoorUnlockedText"));
        Assert.True(spawn.wife.GetComponent<Civilian>().ismovingPartnerLevel);
        Vector3 wife = spawn.wife.transform.position;
        // The wife walks toward the player's spot, and the unlocked text hides again within about
        // 2 s.
        Host.Run(1f);
        Assert.True(Vector3.Distance(spawn.wife.transform.position, new Vector3(0, 0, 12)) < Vector3.Distance(wife, new Vector3(0, 0, 12)));
        Host.Run(1.1f);
        Assert.False(Play.Active("DoorUnlockedText"));

        spawn = Play.Mission(Constants.GAME_MODE.NORMAL, 2);
        GameObject enemy = Enemies()[0];
        // In level 2 an explosion at (0, 0, 16) removes the blocked door and takes 50 from an
        // enemy 1 unit away, whose health starts at 100 as the explosion-timing test shows.
        enemy.transform.position = new Vector3(1, 0, 16);
        Object.Instantiate(Scenes.Explosion, new Vector3(0, 0, 16), Quaternion.identity);
        Host.Step(2);
        Assert.False(spawn.BlockedDoor.activeSelf);
        Assert.True(Play.Active("DoorExplosion(Clone)"));
        Assert.Equal(50f, enemy.GetComponent<HealthController>().health);
    }

    [Fact]
    public void CinematicLoadsTheEscapeMissionAtTheSavedProgress()
    {
        Play.Fresh();
        // Without the cinematic marked as played the start goes to the Cinematics scene; 25 s
        // later it loads the escape mission at saved progress 3 and marks the cinematic played.
        PreferenceManager.setLevelUnlocked(3);
        Scenes.Start();
        Host.Run(0.1f);
        Assert.Equal("Cinematics", Application.loadedLevelName);
        Host.Run(25f);
        Assert.Equal("office environment", Application.loadedLevelName);
        Assert.Equal(3, Constants.Selected_Level);
        Assert.Equal(Constants.GAME_MODE.ESCAPE, Constants.SelectedGameMode);
        Assert.Equal(1, PreferenceManager.getCineMaticHasPlayed());
    }

    [Fact]
    public void ZoomShakeAndTouchDragRotateTheCamera()
    {
        Play.Mission(Constants.GAME_MODE.NORMAL, 1);
        CameraEffects effects = Play.Get<CameraEffects>("CameraHolder");
        Camera cam = Play.Get<Camera>("MainCamera");
        // Each changeZoom toggles the field of view between 60 and 30 over about a second, with
        // the zoom sprite shown only at 30.
        effects.changeZoom();
        Host.Run(1.1f);
        Assert.Equal(30f, cam.fieldOfView, 1);
        Assert.True(Play.Active("ZoomSprite"));
        effects.changeZoom();
        Host.Run(1.1f);
        Assert.Equal(60f, cam.fieldOfView, 1);
        Assert.False(Play.Active("ZoomSprite"));
        // Two toggles 0.2 s apart must end zoomed out with the sprite hidden, however far the
        // first zoom had got.
        effects.changeZoom();
        Host.Run(0.2f);
        effects.changeZoom();
        Host.Run(1.1f);
        Assert.False(Play.Active("ZoomSprite"));

        Vector3 place = effects.transform.position;
        // A hit shake moves the holder during its frames and returns it exactly to rest; a shake
        // started while another runs keeps the first rest place, so the holder still ends where it
        // started.
        effects.hitShakeCamera();
        Host.Step(5);
        Assert.NotEqual(place, effects.transform.position);
        Host.Run(1f);
        Assert.Equal(place, effects.transform.position);
        effects.fireShakeCamera();
        Host.Run(0.2f);
        effects.hitShakeCamera();
        Host.Run(0.2f);
        Assert.Equal(place, effects.transform.position);

        // The touch command is expected to turn the view to 100 degrees, both in CameraRotation.x
        // and in the holder's y angle.
        Program.Run("touch 640 500 100 0".Split(' '));
        Assert.Equal(100f, CameraRotation.x, 1);
        Assert.Equal(100f, effects.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void MouseTurnsTheViewAndHoldingFiresAPooledBulletEveryHalfSecond()
    {
        Play.Mission(Constants.GAME_MODE.NORMAL, 1);
        Transform cam = GameObject.Find("MainCamera").transform;
        // Half a second of Mouse X input turns the camera more than a degree.
        Input.SetAxis("Mouse X", 1f);
        Host.Run(0.5f);
        Input.SetAxis("Mouse X", 0f);
        Assert.True(cam.localEulerAngles.y > 1f);

        // Holding for 0.9 s fires at the start and at 0.5 s, giving two pooled bullets with a
        // nonzero roll; both are put away within 1.1 s.
        Program.Run("mouse 0.9".Split(' '));
        Bullet[] bullets = Host.SceneObjects.Select(g => g.GetComponent<Bullet>()).Where(b => b != null).ToArray();
        Assert.Equal(2, bullets.Length);
        Assert.All(bullets, b => Assert.True(b.gameObject.activeSelf));
        Assert.NotEqual(0f, bullets[0].transform.eulerAngles.z);
        Host.Run(1.1f);
        Assert.All(bullets, b => Assert.False(b.gameObject.activeSelf));

        // A 0.1 s hold fires one bullet by reusing an inactive one from the pool, so there are
        // still two.
        Program.Run("mouse 0.1".Split(' '));
        Assert.Equal(2, Host.SceneObjects.Count(g => g.GetComponent<Bullet>() != null));
        Assert.Single(bullets, b => b.gameObject.activeSelf);
    }

    [Fact]
    public void KeyboardAndJoysticksDriveTurnAndFireTheTank()
    {
        Play.Mission(Constants.GAME_MODE.NORMAL, 1);
        ShipController ship = Play.Get<ShipController>("Tank");
        // Holding up for two frames drives the wheels at 500 torque (two corners are checked), and
        // releasing it sets the torque back to 0.
        Input.SetKey(KeyCode.UpArrow, true);
        Host.Step(2);
        Assert.Equal(500f, ship.leftFront.motorTorque);
        Assert.Equal(500f, ship.rightBack.motorTorque);
        Input.SetKey(KeyCode.UpArrow, false);
        Host.Step(2);
        Assert.Equal(0f, ship.leftMiddle.motorTorque);

        // Holding A for 0.2 s turns the turret to 355, 5 degrees left of 0.
        Program.Run("key A 0.2".Split(' '));
        Assert.Equal(355f, ship.toFollow.transform.eulerAngles.y, 1);
        // A short Space press fires, which starts an iTween shake on the camera holder.
        Program.Run("key Space 0.02".Split(' '));
        Assert.NotNull(GameObject.Find("CameraHolder").GetComponent<iTween>());

        // A touch that begins at (150, 150) and moves up 80 pixels works as a forward joystick,
        // driving at 500; the touches are cleared afterwards.
        Touch touch = new Touch();
        touch.position = new Vector2(150, 150);
        touch.phase = TouchPhase.Began;
        Input.SetTouches(touch);
        Host.Step();
        touch.position = new Vector2(150, 230);
        touch.phase = TouchPhase.Moved;
        Input.SetTouches(touch);
        Host.Step(3);
        Assert.Equal(500f, ship.rightFront.motorTorque);
        Input.SetTouches();

        // ControlChanged with (0.5, 0.5) steers the back wheels to -5 and leaves the front wheels
        // straight.
        ship.ControlChanged(new Vector3(0.5f, 0.5f, 0));
        Assert.Equal(-5f, ship.leftBack.steerAngle);
        Assert.Equal(0f, ship.leftFront.steerAngle);
    }

    [Fact]
    public void EffectsExpireSmokeStopsLampSwingsAndTheShowcaseSpins()
    {
        Play.Mission(Constants.GAME_MODE.NORMAL, 1);
        // The first checkpoint's effect and a smoke instance both expire within 1.1 s: the smoke
        // stops emitting and is set to destroy itself, and the hanging lamp has swung.
        Play.MovePlayer(new Vector3(0, 0, 8));
        Assert.True(Play.Active("HolyEffect(Clone)"));
        GameObject smoke = (GameObject)Object.Instantiate(Scenes.Smoke);
        float lamp = GameObject.Find("HangingLamp").transform.eulerAngles.z;
        Host.Run(1.1f);
        Assert.False(Play.Active("HolyEffect(Clone)"));
        Assert.False(smoke.GetComponent<ParticleEmitter>().emit);
        Assert.True(smoke.GetComponent<ParticleAnimator>().autodestruct);
        Assert.NotEqual(lamp, GameObject.Find("HangingLamp").transform.eulerAngles.z);

        // The menu's weapon showcase idles with a negative spin about y; the touch drag raises
        // that by more than 100 and keeps its collider on.
        Play.Menu();
        Rigidbody body = Play.Get<Rigidbody>("WeaponShowcase");
        Assert.True(body.angularVelocity.y < 0);
        float idle = body.angularVelocity.y;
        Program.Run("touch 640 360 -200 0".Split(' '));
        Assert.True(body.angularVelocity.y > idle + 100);
        Assert.True(Play.Get<BoxCollider>("WeaponShowcase").enabled);
    }

    [Fact]
    public void UpgradesBackUpOnceAddDeltasResetAndReachTheServer()
    {
        Play.Fresh();
        // The backup is taken only by the first LoadBackup: damage 12 is kept and the later
        // LoadBackup after setting 30 leaves it, so Reset restores 12.
        PreferenceManager.setAirGunDamage(0, 12f);
        ItemUpgradeManager.LoadBackup();
        PreferenceManager.setAirGunDamage(0, 30f);
        ItemUpgradeManager.itemUpgraded(-500, 0);
        ItemUpgradeManager.LoadBackup();
        // Deltas add across calls: cash -500 then -200 makes -700, gold 0 then -5 makes -5.
        ItemUpgradeManager.itemUpgraded(-200, -5);
        Assert.Equal(-700, ItemUpgradeManager.getCashDelta());
        Assert.Equal(-5, ItemUpgradeManager.getGoldDelta());

        ServerConstants.ResponceStatusCodes answer = ServerConstants.ResponceStatusCodes.Failure;
        // The upgrade call is given null and a callback, which is expected to receive Success.
        ItemUpgradeManager.UpgradeItems(null, (code, message) => answer = code);
        Assert.Equal(ServerConstants.ResponceStatusCodes.Success, answer);

        // Reset restores the backed-up values, zeroes the deltas and clears the pending flag.
        ItemUpgradeManager.Reset();
        Assert.Equal(12f, PreferenceManager.getAirGunDamage(0));
        Assert.Equal(0, ItemUpgradeManager.getCashDelta());
        Assert.False(ItemUpgradeManager.getIsUpgradePending());
    }

    /// <summary>
    /// An empty subclass lets the singleton base be tested on its own.
    /// </summary>
    class Jukebox : SingeltonBase<Jukebox>
    {
    }

    [Fact]
    public void TimerGivesWholeSecondsAndOneSingletonSurvives()
    {
        Play.Fresh();
        Timer timer = new GameObject("Clock").AddComponent<Timer>();
        Host.Step();
        // 600 ms of real sleep is expected to read as 1 whole second, so the part second is not
        // dropped to 0.
        timer.startTime();
        Thread.Sleep(600);
        Assert.Equal(1f, timer.stopTime());

        // The second singleton is destroyed on its first frame, the first stays the instance, and
        // it survives a scene load.
        Jukebox first = new GameObject("First").AddComponent<Jukebox>();
        Jukebox second = new GameObject("Second").AddComponent<Jukebox>();
        Host.Step();
        Assert.True(second == null);
        Assert.Same(first, Jukebox.Instance);
        Application.LoadLevel("Loading");
        Host.Step();
        Assert.True(first != null);

        Play.Fresh();
        Jukebox found = null;
        // An instance added while the scene is built can already be found through Instance within
        // that same build.
        Host.Build(() => { new GameObject("Scene").AddComponent<Jukebox>(); found = Jukebox.Instance; });
        Host.Step();
        Assert.True(found != null);
    }

    // Rules the mission jobs rest on.

    static void KillAll()
    {
        // 1000 damage is far above the 100 and 120 health seen in these levels, so each hit kills.
        foreach (GameObject enemy in Enemies())
            enemy.GetComponent<HealthController>().getHitWithDamage(1000, 1);
    }

    [Fact]
    public void EscapeLevelsEndOnlyByEscapeAndKillAllLevelsByTheLastKillOfTheirMode()
    {
        // Level 1 is an escape level: killing every enemy neither completes it nor raises escape
        // progress.
        Play.Mission(Constants.GAME_MODE.NORMAL, 1);
        KillAll();
        Assert.False(Play.Active("LevelComplete"));
        Assert.Equal(1, PreferenceManager.getEscapeLevel());

        // Riot level 1 has three enemies; killing them all completes it and raises only riot
        // progress, to 2.
        Play.Mission(Constants.GAME_MODE.RIOT, 1);
        Assert.Equal(3, Enemies().Length);
        KillAll();
        Assert.True(Play.Active("LevelComplete"));
        Assert.Equal(2, PreferenceManager.getRiotLevel());
        Assert.Equal(1, PreferenceManager.getEscapeLevel());
    }

    [Fact]
    public void SurvivalStopsAtTheCapUntilAKillAndCyclesDamageFromOneToFive()
    {
        EnemySpawnManager spawn = Play.Mission(Constants.GAME_MODE.SURVIVAL, 1);
        // With the cap set to 3 and a player too healthy to die, 10 s of spawning every 2 s is
        // expected to stop at 4 enemies.
        spawn.maxspawned = 3;
        Play.Get<HealthController>("Player").health = 10000;
        Play.Tap("HUD", "OnMissionStartPressed");
        Host.Run(10f);
        Assert.Equal(4, Enemies().Length);
        // A kill records 1 in lastSurvKilled and lets spawning go on; hit damage steps from 1 to 5
        // and wraps, which is why the living enemies read 3, 4, 5, 1.
        Enemies()[0].GetComponent<HealthController>().getHitWithDamage(1000, 1);
        Assert.Equal(1, Constants.lastSurvKilled);
        Host.Run(4f);
        GameObject[] enemies = Enemies().Where(e => !e.GetComponent<AIController>().isDead).ToArray();
        Assert.Equal(new[] { 3, 4, 5, 1 }, enemies.Select(e => e.GetComponent<AttackAnimationEventReciever>().weapon.hitDamage));
    }

    [Fact]
    public void AiChasesUpToRunThresholdAttacksWithinTwoAndTargetsTheNearerOfPlayerAndWife()
    {
        Play.Mission(Constants.GAME_MODE.NORMAL, 5);
        GameObject enemy = Enemies()[0];
        AIController ai = enemy.GetComponent<AIController>();
        Vector3 home = enemy.transform.position;
        Play.Tap("HUD", "OnMissionStartPressed");
        // The wife is moved 50 units off so the player is the nearer target.
        GameObject.Find("Wife").transform.position = new Vector3(-50, 0, 0);

        // At 8 units the enemy chases the player but is not yet in its dodge area.
        Play.MovePlayer(home + new Vector3(0, 0, -8));
        Host.Step(10);
        Assert.Equal(Constants.TANK3D_TAG_PLAYER, ai.Target_Tag);
        Assert.Equal(home + new Vector3(0, 0, -8), enemy.GetComponent<NavMeshAgent>().destination);
        Assert.False(enemy.GetComponent<EnemyController>().isInsideDodgeArea);

        // Its agent is turned off so it stays put while the player steps to 2 units, which counts
        // as inside.
        enemy.GetComponent<NavMeshAgent>().enabled = false;
        Play.MovePlayer(enemy.transform.position + new Vector3(0, 0, -2));
        Host.Step(10);
        Assert.True(enemy.GetComponent<EnemyController>().isInsideDodgeArea);

        // The wife at 1 unit is now nearer than the player at 2, so she becomes the target.
        GameObject.Find("Wife").transform.position = enemy.transform.position + new Vector3(1, 0, 0);
        Host.Step(2);
        Assert.Equal("Wife", ai.Target_Tag);
    }

    [Fact]
    public void DeathIsHandledOnce()
    {
        Play.Mission(Constants.GAME_MODE.NORMAL, 5);
        HealthController enemy = Enemies()[0].GetComponent<HealthController>();
        // A second fatal hit with death type 2 changes nothing: one kill, one Enemy1Killed event,
        // none for type 2, and DeathType stays 1.
        enemy.getHitWithDamage(1000, 1);
        enemy.getHitWithDamage(1000, 2);
        Assert.Equal("1", Play.Text("Killed"));
        Assert.Equal(1, Play.Events("Enemy1Killed"));
        Assert.Equal(0, Play.Events("Enemy2Killed"));
        Assert.Equal(1, enemy.GetComponent<Animator>().GetInteger("DeathType"));
    }

    [Fact]
    public void TheDoorOpensOnlyCloserThanThreeUnits()
    {
        EnemySpawnManager spawn = Play.Mission(Constants.GAME_MODE.NORMAL, 1);
        // The door is at z 14: from z 11 the distance is exactly 3, which is refused and leaves
        // the wife's agent off; from z 11.1 it is 2.9, which opens it.
        Play.MovePlayer(new Vector3(0, 0, 11));
        Play.Tap("UnlockButton", "OpenTheDoor");
        Assert.True(spawn.LockedDoor.activeSelf);
        Assert.False(spawn.wife.GetComponent<NavMeshAgent>().enabled);
        Play.MovePlayer(new Vector3(0, 0, 11.1f));
        Play.Tap("UnlockButton", "OpenTheDoor");
        Assert.False(spawn.LockedDoor.activeSelf);
    }

    [Fact]
    public void AnExplosionActsOnlyInItsFirstTenthOfASecond()
    {
        EnemySpawnManager spawn = Play.Mission(Constants.GAME_MODE.NORMAL, 2);
        // The explosion is left 0.2 s before the enemy, with 100 health, and the blocked door are
        // moved beside it, so neither is touched.
        Object.Instantiate(Scenes.Explosion, new Vector3(0, 0, 50), Quaternion.identity);
        Host.Run(0.2f);
        GameObject enemy = Enemies()[0];
        enemy.transform.position = new Vector3(0, 0, 50);
        spawn.BlockedDoor.transform.position = new Vector3(1, 0, 50);
        Host.Step(2);
        Assert.Equal(100f, enemy.GetComponent<HealthController>().health);
        Assert.True(spawn.BlockedDoor.activeSelf);
    }

    [Fact]
    public void TurnsSwapWhileReversingAndTheHullFollowsTheTurretTheShortWay()
    {
        Play.Mission(Constants.GAME_MODE.NORMAL, 1);
        ShipController ship = Play.Get<ShipController>("Tank");
        // Turning left while going forward drives the left side at -500 and the right at 577.5,
        // which is 500 × 1.155.
        ship.moveLeft();
        Host.Step();
        Assert.Equal(-500f, ship.leftFront.motorTorque);
        Assert.Equal(577.5f, ship.rightFront.motorTorque, 2);

        // With the middle wheels turning backwards (rpm -3) the same left turn swaps both signs,
        // and a right turn gives -525, 500 × 1.05, on the left front.
        ship.leftMiddle.rpm = -3;
        ship.rightMiddle.rpm = -3;
        Host.Step();
        ship.moveLeft();
        Host.Step();
        Assert.Equal(500f, ship.leftFront.motorTorque);
        Assert.Equal(-577.5f, ship.rightFront.motorTorque, 2);
        ship.moveRight();
        Host.Step();
        Assert.Equal(-525f, ship.leftFront.motorTorque, 2);
        ship.leftMiddle.rpm = ship.rightMiddle.rpm = 0;

        // Hull at 350 and turret at 10 are 20 degrees apart across 0 rather than 340 the other
        // way; the follow turn is expected as left side 525, right side -500.
        ship.transform.rotation = Quaternion.Euler(0, 350, 0);
        ship.toFollow.transform.rotation = Quaternion.Euler(0, 10, 0);
        ship.followTurret();
        Host.Step();
        Assert.Equal(525f, ship.leftFront.motorTorque, 2);
        Assert.Equal(-500f, ship.rightFront.motorTorque, 2);
        // With the turret at 353, 3 degrees from the hull, the right front is expected at 500.
        ship.toFollow.transform.rotation = Quaternion.Euler(0, 353, 0);
        ship.followTurret();
        Host.Step();
        Assert.Equal(500f, ship.rightFront.motorTorque, 2);
    }

    [Fact]
    public void MissionTextBreaksAtSpacesWithinThirtyFiveCharacters()
    {
        // Lines break at the last space that keeps them within 35 characters: the first line is 28
        // long and adding " checkpoint," would make 40; the second is 31 and " take" would make
        // 36.
        string text = "Pick up the key at the first checkpoint, unlock the door and take your wife to the exit.";
        string[] lines = Constants.ResolveTextSize(text, 35).Split('\n');
        Assert.Equal(new[] { "Pick up the key at the first", "checkpoint, unlock the door and", "take your wife to the exit." }, lines);
        // A line of exactly 35 characters stays whole, and a word longer than 35 gets a line of
        // its own instead of being cut.
        Assert.Equal("exactly thirty-five characters long\nnext", Constants.ResolveTextSize("exactly thirty-five characters long next", 35));
        Assert.Equal("a\nanextremelylongwordthatcannotbebrokenatall\nb", Constants.ResolveTextSize("a anextremelylongwordthatcannotbebrokenatall b", 35));
    }
}
