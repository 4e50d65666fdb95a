/*
 * Builds a battle scene in code and drives it through simulated frames and seconds to check
 * damage, death, rewards, rockets, helicopters, soldiers and calls for help. The constructor
 * zeroes cash and coins and sets up the camera pair, a sound manager with hit and fire sounds, the
 * level controller and a heavy player tank at z -5. Unit, Tank, Rocket, Launcher and Helicopter
 * assemble the other actors on top of that scene. Assertions read health, cash, coins, sound play
 * counts and whether objects still exist after given amounts of simulated time.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class CombatTests : SceneTest
{
    HealthController player;
    AudioSource hitSound;
    Camera view;
    Tank3DLevelController level;

    // A battle scene as a level holds it: the main camera with its "cam" child, the sound manager, the
    // level controller and the player's tank.
    public CombatTests()
    {
        // Cash and coins are static and are asserted as absolute totals, so they start from zero
        // in every test.
        Constants.currentCash = Constants.currentCoin = 0;
        GameObject cam = new GameObject("MainCamera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 10, -30);
        cam.AddComponent<CameraEffects>();
        // The child camera is the view the tests project through with WorldToScreenPoint to check
        // HUD positions.
        view = new GameObject("Camera").AddComponent<Camera>();
        view.tag = "cam";
        view.transform.parent = cam.transform;
        Tank3DSoundManager sounds = new GameObject("SoundManager").AddComponent<Tank3DSoundManager>();
        // hitSound is the same AudioSource as HitExplosion, so its play count shows how many hit
        // explosions were played.
        hitSound = sounds.HitExplosion = sounds.gameObject.AddComponent<AudioSource>();
        sounds.TankFire = sounds.gameObject.AddComponent<AudioSource>();
        level = new GameObject("LevelController").AddComponent<Tank3DLevelController>();
        // From the assertions below, the player tank starts with 200 health, and one 15-damage
        // rocket leaves 185.
        player = Unit("PlayerTank1", "PlayerTank", new Vector3(0, 0, -5), 4);
        player.iamhit = player.gameObject.AddComponent<AudioSource>();
        // Heavy, as the stand-in has no ground to stop it: a rocket's push moves it about a unit a second.
        player.gameObject.AddComponent<Rigidbody>().mass = 5000000;
    }

    // A unit with its health bar and effects; an enemy tank also has its agent and AIController child.
    static HealthController Unit(string name, string tag, Vector3 position, float size)
    {
        GameObject unit = new GameObject(name);
        unit.tag = tag;
        unit.transform.position = position;
        // The box edge equals size, for example 6 for tanks, 2 for soldiers and 8 for helicopters.
        unit.AddComponent<BoxCollider>().size = Vector3.one * size;
        HealthController health = Fill(unit.AddComponent<HealthController>());
        health.HealthBarSlider.AddComponent<UISlider>();
        // An empty array, so blackening on death has nothing to change unless a test supplies
        // renderers.
        health.toBlackenOnDeath = new Renderer[0];
        // Only units both named and tagged EnemyTank get the agent and the AI child. Soldiers
        // share the tag but not the name, and helicopters have neither.
        if (tag == "EnemyTank" && name == "EnemyTank")
        {
            unit.AddComponent<NavMeshAgent>();
            GameObject ai = new GameObject("AIController");
            ai.transform.parent = unit.transform;
            // Every tank can be summoned by default; a test sets this to false for a tank that
            // must stay put.
            ai.AddComponent<AIController>().canGoForHelp = true;
        }
        return health;
    }

    static HealthController Tank(float x, int batch)
    {
        // Enemy tanks stand in a row at z 40, at different x positions; batch groups them for
        // calls for help.
        HealthController tank = Unit("EnemyTank", "EnemyTank", new Vector3(x, 0, 40), 6);
        AI(tank).batchId = batch;
        return tank;
    }

    static AIController AI(HealthController tank) { return tank.GetComponentInChildren<AIController>(); }

    /// <summary>
    /// A tank counts as summoned when its agent's destination equals the player's current position,
    /// so moving the player afterwards makes this false.
    /// </summary>
    bool Summoned(HealthController tank) { return tank.GetComponent<NavMeshAgent>().destination == player.transform.position; }

    static GuidedRocket Rocket(GameObject target, float damage)
    {
        GameObject rocket = new GameObject("Rocket");
        rocket.tag = "Rocket";
        rocket.AddComponent<BoxCollider>();
        GuidedRocket guided = Fill(rocket.AddComponent<GuidedRocket>());
        guided.target = target;
        guided.damage = damage;
        return guided;
    }

    // A launcher under its owner, firing a helicopter rocket prefab.
    static HelicopterRocketController Launcher(GameObject owner, float damage)
    {
        GameObject rocket = new GameObject("HeliRocket");
        rocket.tag = "Rocket";
        rocket.AddComponent<BoxCollider>();
        // The rocket object built here is what the launcher fires, and its ConstantForce is handed
        // to the launcher as rocketConstant below.
        Fill(rocket.AddComponent<HelicpoterRocketScript>());
        ConstantForce force = rocket.AddComponent<ConstantForce>();
        Host.Prefab(rocket);
        HelicopterRocketController launcher = new GameObject("Launcher").AddComponent<HelicopterRocketController>();
        launcher.transform.parent = owner.transform;
        launcher.transform.localPosition = Vector3.zero;
        launcher.transform.localRotation = Quaternion.identity;
        launcher.rocketConstant = force;
        launcher.damage = damage;
        // The launcher sits at its owner's origin, inside the owner's collider, and the owner is
        // passed as ignoreCollision.
        launcher.ignoreCollision = owner;
        return Fill(launcher);
    }

    static HealthController Helicopter(Vector3 position, bool visible)
    {
        HealthController heli = Unit("Helicopter_01", "heli", position, 8);
        GameObject copter = new GameObject("Copter_01");
        copter.transform.parent = heli.transform;
        // Whether the Copter_01 child renders decides visibility. The anti-air test places an
        // unrendered helicopter nearer to the player than the visible target.
        copter.AddComponent<Renderer>().enabled = visible;
        heli.gameObject.AddComponent<NavMeshAgent>();
        heli.gameObject.AddComponent<EnemyCopterScript>();
        return heli;
    }

    [Fact]
    public void RocketFliesIntoTheEnemyTankAndTakesItsDamageOff()
    {
        // The tank at (30, 0, 40) starts with 100 health, so the 25-damage rocket leaves 75, and
        // the slider and the filler bar both read 0.75.
        HealthController enemy = Tank(30, 1);
        enemy.healthBar = new GameObject("Filler").AddComponent<FillerBar>();
        GuidedRocket rocket = Rocket(enemy.gameObject, 25);

        // 1.5 s is enough for the rocket to cover the 50 units from the origin to the tank and be
        // destroyed on impact.
        Host.Seconds(1.5f);

        Assert.True(rocket == null);
        Assert.Equal(75f, enemy.health);
        Assert.Equal(0.75f, enemy.HealthBarSlider.GetComponent<UISlider>().value);
        Assert.Equal(0.75f, enemy.healthBar.transform.localScale.x);
        Assert.Equal(1, hitSound.plays);
        // Being hit also sends the tank's agent toward the player.
        Assert.True(Summoned(enemy));
    }

    [Fact]
    public void KillPaysCallsTheBatchBlackensBreaksAndRemovesTheWreck()
    {
        // enemy and mate share batch 1 and stranger is in batch 2; only enemy is allowed to call
        // for help.
        HealthController enemy = Tank(0, 1), mate = Tank(20, 1), stranger = Tank(-20, 2);
        AI(enemy).canCallForHelp = true;
        enemy.killGoldValue = 5;
        Renderer hull = enemy.gameObject.AddComponent<Renderer>();
        enemy.toBlackenOnDeath = new[] { hull };
        enemy.deadColor = new Color(0, 0, 0);
        enemy.forceVectorGun = enemy.forceVectorTurret = new Vector3(0, 5, 0);
        int deaths = 0;
        enemy.onDeath += () => deaths++;
        Host.Frame();
        Vector3 screen = view.WorldToScreenPoint(enemy.transform.position);
        // After one frame the health bar follows the tank's projected screen position, offset 20
        // to the left and 12 up.
        Assert.Equal(new Vector3(screen.x - 20, screen.y + 12, 0), enemy.HealthBarSlider.transform.localPosition);
        Assert.Equal(3, level.RemainingEnemies());

        // 100 damage kills a 100-health tank at once, and the call for help reaches only the
        // same-batch mate.
        enemy.getHitWithDamage(100);
        Assert.True(Summoned(mate) && !Summoned(stranger));
        // The kill is paid only after about 3 s: nothing is paid at 2.9 s, and everything is in
        // place at 3.1 s.
        Host.Seconds(2.9f);
        Assert.True(enemy != null);
        Assert.Equal(0, Constants.currentCash);

        Host.Seconds(0.2f);
        Assert.True(enemy != null && enemy.gun != null);
        // The expected values are 700 cash, the killGoldValue of 5 as coins, one onDeath call, and
        // 2 of the 3 enemies remaining.
        Assert.Equal(new[] { 700, 5, 1, 2 }, new[] { Constants.currentCash, Constants.currentCoin, deaths, level.RemainingEnemies() });
        Assert.Equal(new Color(0, 0, 0), hull.materials[0].color);
        // Gun and turret break off with the force vector (0, 5, 0) as their velocity.
        Assert.Equal(5f, enemy.gun.rigidbody.velocity.y);
        Assert.Equal(5f, enemy.turret.rigidbody.velocity.y);
        Assert.NotNull(GameObject.Find("explosionParticle(Clone)"));
        // The wreck is gone within 5 more seconds.
        Host.Seconds(5);
        Assert.True(enemy == null);
    }

    [Fact]
    public void SoldierDeathPlaysItsAnimationAndRemovesItTwoSecondsLater()
    {
        // A soldier has the EnemyTank tag but no AI, and starts with 100 health.
        HealthController soldier = Unit("SoldierPrefab", "EnemyTank", new Vector3(0, 0, 30), 2);
        SoldierDestroy death = Fill(soldier.gameObject.AddComponent<SoldierDestroy>());
        death.deathAnimation.SetActive(false);
        Host.Frame();

        // The next frame after this overkill is expected to hide the body, show the death
        // animation and destroy the health bar.
        soldier.getHitWithDamage(150);
        Host.Frame();
        Assert.False(soldier.body.activeSelf);
        Assert.True(death.deathAnimation.activeSelf);
        Assert.True(soldier.HealthBarSlider == null);
        // Removal comes 2 s after the hit: the soldier is still there at 1.9 s and gone at 2.0 s.
        Host.Seconds(1.9f);
        Assert.True(soldier != null);
        Host.Seconds(0.1f);
        Assert.True(soldier == null);
    }

    [Fact]
    public void AntiAirTurretAimsAtTheFirstVisibleHelicopterInRangeAndItsRocketsFlyThere()
    {
        HealthController tank = Tank(60, 1);
        GameObject hud = new GameObject("HUD");
        tank.HealthBarSlider.transform.parent = hud.transform;
        GameObject aim = new GameObject("Aim2");
        aim.transform.parent = hud.transform;
        // Three helicopters: one at z 700 out of range, one nearer but not rendered, and the
        // expected target at z 80.
        Helicopter(new Vector3(0, 30, 700), true);
        Helicopter(new Vector3(-40, 30, 60), false);
        HealthController heli = Helicopter(new Vector3(0, 30, 80), true);
        // At 300 health, two rockets leave it alive, so its remaining health can be checked.
        heli.health = 300;
        GameObject turret = new GameObject("Turret");
        turret.transform.parent = player.transform;
        AntiAirFireScript antiAir = turret.AddComponent<AntiAirFireScript>();
        PlayerTurret launcher = Fill(turret.AddComponent<PlayerTurret>());
        // The turret's RocketInstance is a guided rocket with no target. It fires from two pods
        // for one round at 10 damage each.
        launcher.RocketInstance = Host.Prefab(Rocket(null, 10).gameObject).GetComponent<GuidedRocket>();
        launcher.RocketPods = new[] { new GameObject("Pod1"), new GameObject("Pod2") };
        launcher.Rounds = 1;
        launcher.damage = 10;

        Host.Frame();
        Assert.Same(heli.gameObject, antiAir.target);
        // The Aim2 crosshair's x should be the target's screen x plus 2, compared to three
        // decimals.
        Assert.Equal(view.WorldToScreenPoint(heli.transform.position).x + 2, aim.transform.localPosition.x, 3);
        launcher.fire();
        Host.Seconds(1.5f);

        // Each pod's rocket deals 10 plus the 60 extra that helicopters take, so 300 - 2 × 70 =
        // 160.
        Assert.Equal(300 - 2 * (60 + 10), heli.health);
    }

    [Fact]
    public void EnemyHelicopterChasesTheTankAndFiresRocketsThatHitIt()
    {
        // The helicopter starts 45 units from the player; its 40-unit trigger box and a speed of
        // 10 let it close in and fire.
        HealthController heli = Helicopter(new Vector3(0, 0, 40), true);
        heli.GetComponent<BoxCollider>().isTrigger = true;
        heli.GetComponent<BoxCollider>().size = Vector3.one * 40;
        heli.GetComponent<NavMeshAgent>().speed = 10;
        HelicpoterMoving moving = Fill(heli.gameObject.AddComponent<HelicpoterMoving>());
        moving.rocketControllers = new[] { Launcher(heli.gameObject, 15) };

        // At 2.5 s no rocket has landed and the helicopter has passed z 30; by 2.9 s one 15-damage
        // rocket has hit, taking the player from 200 to 185 with one hit sound.
        Host.Seconds(2.5f);
        Assert.Equal(200f, player.health);
        Assert.True(heli.transform.position.z < 30);
        Host.Seconds(0.4f);

        Assert.Equal(185f, player.health);
        Assert.Equal(1, player.iamhit.plays);
        // The helicopter is expected to take no damage from its own rockets.
        Assert.Equal(100f, heli.health);
    }

    [Fact]
    public void TutorialHelicopterChasesTheTankAndFiresAtIt()
    {
        HealthController heli = Helicopter(new Vector3(0, 0, 40), true);
        heli.GetComponent<NavMeshAgent>().speed = 10;
        HelicopterFireTutorial tutorial = Fill(heli.gameObject.AddComponent<HelicopterFireTutorial>());
        tutorial.player = player.gameObject;
        tutorial.rocketControllers = new[] { Launcher(heli.gameObject, 15) };

        // Within 1 s the tutorial helicopter moves closer, and one rocket lands: 200 - 15 = 185.
        Host.Seconds(1);
        Assert.True(heli.transform.position.z < 35);
        Assert.Equal(185f, player.health);
    }

    [Fact]
    public void EnemyRocketExplodesOnThePlayersTankAndHitsItOnce()
    {
        GameObject heli = new GameObject("Helicopter_01");
        heli.transform.position = new Vector3(0, 0, 40);
        // A yaw of 180 points the launcher from z 40 back toward the player at z -5.
        heli.transform.eulerAngles = new Vector3(0, 180, 0);
        Launcher(heli, 15).fire();
        Host.Seconds(3);

        // The rocket hits only once, leaving 185 health, with no Rocket-tagged objects left and an
        // explosion clone present.
        Assert.Equal(185f, player.health);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Rocket"));
        Assert.NotNull(GameObject.Find("explosionParticle(Clone)"));
    }

    [Fact]
    public void HelicopterHitByTwoRocketsInOneFrameIsCountedDeadOnce()
    {
        // At 50 health, one 10-damage rocket plus the 60 helicopter extra already kills it, so the
        // second rocket reaches a unit that is already dead.
        HealthController heli = Helicopter(new Vector3(0, 0, 40), true);
        heli.health = 50;
        int killed = 0;
        System.Action count = () => killed++;
        // OnEnemyKilled is static, so the handler is removed before the assertions to keep it out
        // of other tests.
        EnemyScript.OnEnemyKilled += count;
        // The remaining-units counter starts at 5 and must fall to 4, not 3, despite the two hits.
        LMC.g_enemyUnitsRemaining = 5;
        Rocket(heli.gameObject, 10);
        Rocket(heli.gameObject, 10);
        Host.Seconds(1);
        EnemyScript.OnEnemyKilled -= count;

        Assert.True(heli == null);
        Assert.Equal(new[] { 1, 4 }, new[] { killed, LMC.g_enemyUnitsRemaining });
    }

    [Fact]
    public void TutorialSoldierFiresOnlyOnceItsTankIsDead()
    {
        // The soldier's 30-unit trigger at z 10 reaches the player at z -5, but the soldier must
        // stay silent while its tank at z 40 lives.
        HealthController tutorialTank = Tank(40, 1);
        GameObject soldier = new GameObject("Soldier");
        soldier.transform.position = new Vector3(0, 0, 10);
        BoxCollider zone = soldier.AddComponent<BoxCollider>();
        zone.isTrigger = true;
        zone.size = Vector3.one * 30;
        AudioSource shot = soldier.AddComponent<AudioSource>();
        soldiertutorial tutorial = Fill(soldier.AddComponent<soldiertutorial>());
        tutorial.anim = soldier.AddComponent<Animator>();
        tutorial.tankHealth = tutorialTank;
        tutorial.rocketControllers = new[] { Launcher(soldier, 15) };

        Host.Seconds(6);
        Assert.Equal(new[] { 0, 0 }, new[] { shot.plays, tutorial.anim.GetInteger("Anim") });
        tutorialTank.getHitWithDamage(100);
        Host.Seconds(0.5f);

        // After the tank dies: one shot, Anim set to 2, and 15 damage to the player.
        Assert.Equal(new[] { 1, 2 }, new[] { shot.plays, tutorial.anim.GetInteger("Anim") });
        Assert.Equal(185f, player.health);
        // Moving the player out of the trigger for 1 s stops the firing.
        player.transform.position = new Vector3(0, 0, -100);
        Host.Seconds(1);
        Assert.Equal(1, shot.plays);
        // Leaving and re-entering within two frames, then 0.8 s in range, adds three more shots, 4
        // in all.
        player.transform.position = new Vector3(0, 0, -5);
        Host.Frame();
        player.transform.position = new Vector3(0, 0, -100);
        Host.Frame();
        player.transform.position = new Vector3(0, 0, -5);
        Host.Seconds(0.8f);
        Assert.Equal(4, shot.plays);
    }

    [Fact]
    public void LauncherFiresRocketsAndBullets()
    {
        GameObject heli = new GameObject("Helicopter_01");
        heli.AddComponent<BoxCollider>();
        heli.transform.position = new Vector3(0, 20, 50);
        // A yaw of 90 faces +x, so a bullet velocity x of 20 means bullets fly along the
        // launcher's forward axis.
        heli.transform.eulerAngles = new Vector3(0, 90, 0);
        HelicopterRocketController launcher = Launcher(heli, 15);
        Host.Frame();

        launcher.fireBullets();
        GameObject bullet = GameObject.FindGameObjectWithTag("Rocket");
        Assert.Equal(20f, bullet.rigidbody.velocity.x, 3);
        launcher.fire();
        launcher.fire(player.transform);
        // One bullet, one plain rocket and one aimed rocket give three Rocket-tagged objects.
        GameObject[] rockets = GameObject.FindGameObjectsWithTag("Rocket");

        Assert.Equal(3, rockets.Length);
        // The second object found is expected to be a rocket pushing 100 forward with the
        // launcher's 15 damage.
        Assert.Equal(new Vector3(0, 0, 100), rockets[1].GetComponent<ConstantForce>().relativeForce);
        Assert.Equal(15f, rockets[1].GetComponent<HelicpoterRocketScript>().damage);
        Assert.Equal(2, launcher.transform.childCount);
    }

    [Fact]
    public void DestroyRemovesItsObjectAfterTenSeconds()
    {
        GameObject smoke = new GameObject("Smoke");
        smoke.AddComponent<destroy>();
        // The object is still there at exactly 10 s and gone within two more frames.
        Host.Seconds(10);
        Assert.True(smoke != null);
        Host.Frames(2);
        Assert.True(smoke == null);
    }

    [Fact]
    public void PrintFpsDrawsTheFrameRate()
    {
        new GameObject("Fps").AddComponent<PrintFps>();
        Host.Frame();
        // The single drawn label should parse, in the current culture, to about 30.
        Assert.Equal(30f, float.Parse(Assert.Single(Host.Labels), CultureInfo.CurrentCulture), 3);
    }

    [Fact]
    public void RewardsArePaidOncePerKillAndNotForThePlayer()
    {
        // A SAM site worth 300 cash sits next to a 700-cash tank. Second hits on units already
        // dead must pay nothing.
        HealthController enemy = Tank(0, 1), site = Unit("SAM", "SAM", new Vector3(30, 0, 40), 6);
        site.killCashValue = 300;
        Tank3DSAMController launcher = new GameObject("Launcher").AddComponent<Tank3DSAMController>();
        launcher.gameObject.AddComponent<BoxCollider>();
        Tank3DSAMCannon cannon = new GameObject("Cannon").AddComponent<Tank3DSAMCannon>();
        launcher.transform.parent = cannon.transform.parent = site.transform;
        player.gameObject.AddComponent<TankController>();
        Host.Frame();

        site.getHitWithDamage(100);
        site.getHitWithDamage(100);
        // The killing hit disables the site's launcher, the launcher's collider and the cannon.
        Assert.False(launcher.enabled || launcher.collider.enabled || cannon.enabled);
        enemy.getHitWithDamage(100);
        enemy.getHitWithDamage(100);
        // The player dies too, and no reward is paid for it.
        player.getHitWithDamage(300);
        Host.Seconds(8.1f);

        // 700 for the tank plus 300 for the site gives 1000, and all three objects are removed
        // within 8.1 s.
        Assert.Equal(1000, Constants.currentCash);
        Assert.True(enemy == null && site == null && player == null);
    }

    [Fact]
    public void SoldiersTakeTheirOwnPath()
    {
        HealthController soldier = Unit("SoldierPrefab", "EnemyTank", new Vector3(0, 0, 30), 2);
        soldier.gameObject.AddComponent<NavMeshAgent>();
        HelicpoterMoving moving = Fill(soldier.gameObject.AddComponent<HelicpoterMoving>());
        soldier.gameObject.AddComponent<Animator>();
        SoldierAnimScript anim = soldier.gameObject.AddComponent<SoldierAnimScript>();
        HealthController tankSoldier = Unit("SoldierPrefabBlockyTank", "EnemyTank", new Vector3(10, 0, 30), 2);
        // A soldier's Animator starts in the fire pose.
        Assert.Equal(SoldierAnimScript.A_FIRE_POSE, soldier.GetComponent<Animator>().GetInteger("Anim"));
        // Death-sitting requested straight from the fire pose is expected to play death-standing;
        // after switching to A_FIRE, it plays sitting.
        anim.setAnimState(SoldierAnimScript.A_DEATHSITTING);
        Assert.Equal(SoldierAnimScript.A_DEATHSTANDING, soldier.GetComponent<Animator>().GetInteger("Anim"));
        anim.setAnimState(SoldierAnimScript.A_FIRE);
        anim.setAnimState(SoldierAnimScript.A_DEATHSITTING);
        Assert.Equal(SoldierAnimScript.A_DEATHSITTING, soldier.GetComponent<Animator>().GetInteger("Anim"));

        // The soldier does not move, and the motor's rotation stays at zero.
        Host.Seconds(1);
        Assert.Equal(new Vector3(0, 0, 30), soldier.transform.position);
        Assert.Equal(Vector3.zero, moving.motor.transform.eulerAngles);
        soldier.getHitWithDamage(40);
        Assert.Equal(60f, soldier.health);
        // Killing a plain soldier pays nothing but plays the hit sound once; the
        // SoldierPrefabBlockyTank kill pays 700 and removes that unit.
        soldier.getHitWithDamage(150);
        Assert.Equal(new[] { 0, 1 }, new[] { Constants.currentCash, hitSound.plays });
        tankSoldier.getHitWithDamage(150);
        Host.Seconds(8.1f);
        Assert.Equal(700, Constants.currentCash);
        Assert.True(tankSoldier == null);
    }

    [Fact]
    public void HelicoptersTakeSixtyMorePerRocketAndPayAtOnce()
    {
        HealthController heli = Helicopter(new Vector3(0, 0, 40), true);
        // Starting from 100 health, one 10-damage rocket takes 70, leaving 30, and nothing is paid
        // until the kill.
        Rocket(heli.gameObject, 10);
        Host.Seconds(1);
        Assert.Equal(30f, heli.health);
        Assert.Equal(0, Constants.currentCash);

        Rocket(heli.gameObject, 10);
        Host.Seconds(1);
        Assert.True(heli == null);
        Assert.Equal(700, Constants.currentCash);
    }

    [Fact]
    public void HelpIsCalledFromTheThresholdOnAndOnlyToTheChosenBatch()
    {
        HealthController caller = Tank(0, 1), mate = Tank(15, 1), helper = Tank(30, 2), busy = Tank(45, 2);
        HealthController silent = Tank(-15, 3), silentMate = Tank(-30, 3);
        // The caller asks for help at 50 health or less, and only from batch 2; busy may not go;
        // silent has a threshold of 100 but may not call.
        AI(caller).canCallForHelp = true;
        AI(caller).minHealthForHelp = 50;
        AI(caller).helperIsDifferentBatch = true;
        AI(caller).batchIdForHelp = 2;
        AI(busy).canGoForHelp = false;
        AI(silent).minHealthForHelp = 100;
        // A soldier without AI, also tagged EnemyTank, is present as well.
        Unit("SoldierPrefab", "EnemyTank", new Vector3(0, 0, 60), 2);
        Host.Frame();

        // 40 damage leaves 60, above the threshold, so no one is called; 10 more reaches 50, which
        // summons helper but not mate, busy or silentMate.
        caller.getHitWithDamage(40);
        silent.getHitWithDamage(40);
        Assert.False(Summoned(helper));
        caller.getHitWithDamage(10);
        Assert.Equal(new[] { true, false, false, false }, new[] { Summoned(helper), Summoned(mate), Summoned(busy), Summoned(silentMate) });
    }
}
