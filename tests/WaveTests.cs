/*
 * Runs enemy waves through EnemySpawnManager in the Stand and Deliver and Point A to B missions.
 * buildLevel assembles the level and activates the spawner last, once the prefabs, spawn
 * positions, level data and references are set, so spawning starts from complete state. The tests
 * advance time with Host and read the living enemies by the "enemy" tag. They also check LMC's
 * static counters, the HUD escape text, analytics events, and the static OnLevelCompleted event,
 * counted through onCompleted.
 */
using System;
using UnityEngine;
using Xunit;

public class WaveTests : SceneTest
{
    PlayerScript player;
    HudScript hud;
    /// <summary>
    /// Counts OnLevelCompleted raises for tests that subscribe onCompleted.
    /// </summary>
    int completed;

    static LevelData level(LevelData.MissionType mission, float levelTime, int soldiers, int escapeCount)
    {
        // Only the first enemy count slot holds soldiers; the other four are zero. PABEscapeCount
        // is the number of escapes the Point A to B tests treat as the limit.
        return new LevelData { levelTime = levelTime, missionType = mission, unitType = LMC.EnemyClass.Cop,
            enemyCount = new int[] { soldiers, 0, 0, 0, 0 }, PABEscapeCount = escapeCount };
    }

    static HealthController addHealth(GameObject owner)
    {
        HealthController health = Fill(owner.AddComponent<HealthController>());
        // The health bar needs a UISlider, and an empty renderer array leaves nothing to darken on
        // death.
        health.HealthBarSlider.AddComponent<UISlider>();
        health.toBlackenOnDeath = new Renderer[0];
        return health;
    }

    static T prefab<T>(string name, float speed) where T : EnemyScript
    {
        GameObject enemy = new GameObject(name);
        // The prefab stays inactive, and FindGameObjectsWithTag returns only active objects, so
        // enemies() never counts the prefab itself.
        enemy.SetActive(false);
        enemy.tag = "enemy";
        T script = enemy.AddComponent<T>();
        script.animScript = enemy.AddComponent<EnemyAnimScript>();
        addHealth(enemy);
        // Speed 0 keeps Stand and Deliver enemies at their spawn points. Speed 5 crosses the
        // 10-unit path to the exit in about two seconds.
        enemy.AddComponent<NavMeshAgent>().speed = speed;
        return script;
    }

    static GameObject point(GameObject parent, string name, Vector3 position)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.position = position;
        return child;
    }

    // Stand and Deliver: two points per parent. Point A to B: Start/s0 at the origin, Exit/e0 at exit.
    static LevelPositionData positions(bool pointAtoB, Vector3 exit)
    {
        LevelPositionData position = Fill(new GameObject("LevelPosition").AddComponent<LevelPositionData>());
        foreach (GameObject parent in new[] { position.SoldierSpawnPointParent, position.TankSpawnPointParent, position.CopterSpawnPointParent })
        {
            // Point A to B nests s0 under Start and e0 under Exit. Stand and Deliver has p0 and p1
            // at z = 20, which is where the kill test expects enemies.
            if (pointAtoB)
            {
                point(point(parent, "Start", Vector3.zero), "s0", Vector3.zero);
                point(point(parent, "Exit", exit), "e0", exit);
            }
            else
            {
                point(parent, "p0", new Vector3(0, 0, 20));
                point(parent, "p1", new Vector3(10, 0, 20));
            }
        }
        return position;
    }

    // A level scene as the level holds it: camera, sound, player, HUD, spawner with prefabs and points.
    void buildLevel(LevelData data, float speed, Vector3 exit)
    {
        new GameObject("Main Camera").AddComponent<Camera>().gameObject.tag = "MainCamera";
        new GameObject("SoundManager").AddComponent<Tank3DSoundManager>();
        GameObject playerTank = new GameObject("PlayerTank");
        playerTank.tag = "PlayerTank";
        playerTank.transform.position = new Vector3(0, 0, -50);
        player = playerTank.AddComponent<PlayerScript>();
        addHealth(playerTank).iamhit = playerTank.AddComponent<AudioSource>();
        hud = new GameObject("HUD").AddComponent<HudScript>();
        hud.escapedText = new GameObject("Escaped").AddComponent<TextMesh>();

        GameObject spawnerObject = new GameObject("EnemySpawnManager");
        // Stays inactive until every reference is assigned, so the spawner starts with a complete
        // setup.
        spawnerObject.SetActive(false);
        EnemySpawnManager spawner = spawnerObject.AddComponent<EnemySpawnManager>();
        spawner.simpleSoldierPrefab = prefab<EnemySoldierScript>("Soldier", speed);
        spawner.simpleSoldierPrefab.stepSound = spawner.simpleSoldierPrefab.gameObject.AddComponent<AudioSource>();
        spawner.commandoPrefab = prefab<EnemyCommandoScript>("Commando", speed);
        spawner.humVPrefab = prefab<EnemyHUMVScript>("HUMV", speed);
        spawner.tankPrefab = prefab<EnemyTankScript>("Tank", speed);
        spawner.helicopterPrefab = prefab<EnemyCopterScript>("Helicopter", speed);
        spawner.SADlevelPositionData = new[] { positions(false, exit) };
        spawner.PABlevelPositionData = new[] { positions(true, exit) };
        spawner.levelCompleteOrBossShowDelay = 1f;
        spawner.lvlData = data;
        spawner.hud = hud;
        spawner.player = player;
        LMC.isTestMode = true;
        // Level 4 makes the events read "Level4:…". Clearing them here means the first wave event
        // has index 0.
        Constants.Selected_Level = 4;
        GAManager.DesignEvents.Clear();
        spawnerObject.SetActive(true);
    }

    // The living enemies in the scene.
    static GameObject[] enemies()
    {
        // Killed enemies can still carry the tag, so only those with health above zero count.
        return Array.FindAll(GameObject.FindGameObjectsWithTag("enemy"), e => e.GetComponent<HealthController>().health > 0);
    }

    static void kill(GameObject enemy)
    {
        // Goes through getHitWithDamage so the death updates counters and events; setting health
        // directly would skip that.
        enemy.GetComponent<HealthController>().getHitWithDamage(1000f);
    }

    void onCompleted()
    {
        completed++;
    }

    [Fact]
    public void StandAndDeliverSpawnsItsCountAndCompletesAfterTheLastKill()
    {
        LevelData data = level(LevelData.MissionType.StandAndDeliver, 6f, 3, 0);
        data.startDelay = 1f;
        buildLevel(data, 0f, Vector3.zero);
        EnemySpawnManager.OnLevelCompleted += onCompleted;

        // With a one-second start delay, three Stand and Deliver soldiers have all appeared by six
        // seconds. They stand at z = 20 with the player's position as their destination.
        Host.Seconds(6f);
        GameObject[] spawned = enemies();
        Assert.Equal(3, spawned.Length);
        foreach (GameObject enemy in spawned)
        {
            Assert.Equal(20f, enemy.transform.position.z);
            Assert.Equal(player.transform.position, enemy.GetComponent<NavMeshAgent>().destination);
            Assert.Equal(LMC.EnemyClass.Cop, enemy.GetComponent<EnemyScript>().animScript.eClass);
        }

        for (int i = 0; i < 3; i++)
        {
            kill(spawned[i]);
            // Each kill lowers g_enemyUnitsRemaining by one and sends EnemyKilled with a running
            // number. Completion waits for levelCompleteOrBossShowDelay.
            Assert.Equal(2 - i, LMC.g_enemyUnitsRemaining);
            Assert.Equal("Level4:EnemyKilled" + (i + 1), GAManager.DesignEvents[i]);
        }
        Assert.Equal(0, completed);
        Host.Seconds(10f);
        // The event is static, so the handler is removed to keep it from counting in other tests.
        EnemySpawnManager.OnLevelCompleted -= onCompleted;
        Assert.Equal(1, completed);
    }

    [Fact]
    public void PointAtoBEnemiesEscapeUntilThePlayerIsKilled()
    {
        buildLevel(level(LevelData.MissionType.PointAtoB, 4f, 2, 2), 5f, new Vector3(10, 0, 0));

        // At speed 5 the first soldier reaches the exit 10 units away within three seconds. The
        // escape shows as 1 of 2, and one soldier is still in the scene.
        Host.Seconds(3f);
        Assert.Equal(1, LMC.g_enemiesEscaped);
        Assert.Equal("Escaped: 1/2", hud.escapedText.text);
        Assert.DoesNotContain(Host.Log, line => line.Contains("Exception"));
        Assert.Equal(1, LMC.totalEnemyUnitsInScene);
        Assert.False(player.isPlayerDead());

        // The second escape reaches PABEscapeCount. Gameplay ends and the player counts as dead.
        Host.Seconds(2f);
        Assert.Equal("Escaped: 2/2", hud.escapedText.text);
        Assert.True(LMC.gameplayOver);
        Assert.True(player.isPlayerDead());
        Assert.Equal(new[] { "Level4:EnemyEscaped1", "Level4:EnemyEscaped2" }, GAManager.DesignEvents);
    }

    [Fact]
    public void SpawningStopsWhenTheCountIsSpentAndAtTwelveInTheScene()
    {
        // Stand and Deliver: past its count the id is 404 and nothing more spawns.
        buildLevel(level(LevelData.MissionType.StandAndDeliver, 2f, 2, 0), 0f, Vector3.zero);
        Host.Seconds(5f);
        // The count of 2 is spent, so three more seconds of spawning add nothing.
        Assert.Equal(2, enemies().Length);

        // Point A to B keeps sending enemies, but at most 12 at once; a kill makes room for one more.
        Host.Clear();
        // Twenty soldiers and an exit 1000 units away: nobody escapes in time, so the scene fills
        // to the cap of 12.
        buildLevel(level(LevelData.MissionType.PointAtoB, 2f, 20, 5), 1f, new Vector3(1000, 0, 0));
        Host.Seconds(3f);
        Assert.Equal(12, enemies().Length);
        kill(enemies()[0]);
        // A kill drops the scene count to 11. One second later the spawner has filled the gap back
        // to 12.
        Assert.Equal(11, LMC.totalEnemyUnitsInScene);
        Host.Seconds(1f);
        Assert.Equal(12, LMC.totalEnemyUnitsInScene);
        Assert.Equal(12, enemies().Length);
    }

    [Fact]
    public void EscapesBelowTheLimitSpareThePlayerAndTheLevelCompletesOnce()
    {
        buildLevel(level(LevelData.MissionType.PointAtoB, 4f, 2, 2), 5f, new Vector3(10, 0, 0));
        EnemySpawnManager.OnLevelCompleted += onCompleted;

        Host.Seconds(3f);
        Assert.Equal(1, LMC.g_enemiesEscaped);
        // One escape, below the limit of 2, leaves the player at full health.
        Assert.Equal(100f, player.GetComponent<HealthController>().health);

        kill(enemies()[0]);
        Host.Seconds(1.5f);
        kill(enemies()[0]);
        // The two kills end gameplay. Ten seconds of waiting still raise OnLevelCompleted only
        // once, and the escape count stays at 1.
        Assert.True(LMC.gameplayOver);
        Host.Seconds(10f);
        EnemySpawnManager.OnLevelCompleted -= onCompleted;
        Assert.Equal(1, completed);
        Assert.Equal(1, LMC.g_enemiesEscaped);
    }
}
