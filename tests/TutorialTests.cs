/*
 * Tests the battle tutorials and the smaller tutorial components. PlayBattle builds one battle
 * scene for any of the three battle tutorial types by reflecting on the field names they share,
 * then plays it step by step. After each step it records a one-line state: the typed text, the
 * Halt flags that are set and the hints that are shown. Zone builds an encounter trigger with
 * tagged enemies, so tests can move the player tank in and out and collect the ids sent through
 * Tank3DEncounter.OnTankEncounter. Dispose fails any test whose scripts logged an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Joystick = SingleJoyStickController;
using Object = UnityEngine.Object;

/// <summary>
/// IDisposable makes xUnit call Dispose after each test, so the log check runs even when the test
/// body passed.
/// </summary>
public class TutorialTests : SceneTest, IDisposable
{
    /// <summary>
    /// Expected hint texts, compared with the TextMesh once newlines are turned into spaces, so
    /// wrapped hints match these one-line strings.
    /// </summary>
    const string Drive = "Use Joystick to maneuvre tank along the arrow trail", TurnLeft = "Move the joystick leftwards to rotate turret to its left",
        TurnRight = "Move the joystick rightwards to rotate turret to its right", Aim = "Aim and hit fire button to eliminate enemy",
        Zoom = "Great! Hit Zoom button to target farther enemies", ZoomOut = "Great! Now Hit Zoom button again to zoom out",
        Last = "Great Soldier! Now Eliminate the incoming tank as well by aiming and hiting Firing Button";
    // States the versions share: turn right to Tank2, fire at it, zoom out.
    const string RightStep = TurnRight + " | Movement LeftRotation | ButtonFire Right TurretMonitor", AimStep = Aim + " | Movement Rotation | ButtonFire FireButton",
        ZoomOutStep = ZoomOut + " | Movement Rotation | ButtonFire ButtonZoom ZoomButton ZoomArrow";
    /// <summary>
    /// Suffixes of the public static bool fields named "Halt" plus flag that each battle tutorial
    /// type must declare. The state string lists the set ones in this order.
    /// </summary>
    static readonly string[] Flags = { "Movement", "Rotation", "LeftRotation", "RightRotation" };
    /// <summary>
    /// The expected analytics funnel: each event name is the previous one plus ":" and the next
    /// stage.
    /// </summary>
    const string Funnel = "Welcome:Play:Battle:Joystick", Tank1 = Funnel + ":FireTank1", Zoomed = Tank1 + ":Zoom", Tank2 = Zoomed + ":FireTank2", Tank3 = Tank2 + ":FireTank3", Result = Tank3 + ":Result";

    /// <summary>
    /// Clears the static callbacks so that components from an earlier test are not called.
    /// Components built in this test subscribe again.
    /// </summary>
    public TutorialTests()
    {
        Tank3DEncounter.OnTankEncounter = null;
        Joystick.OnTurnTurretLeft = Joystick.OnTurnTurretRight = null;
    }

    // No script threw (the engine logs it and goes on).
    public void Dispose() => Assert.DoesNotContain(Host.Log, line => line.Contains("Exception"));

    /// <summary>
    /// Accepts a field holding either a GameObject or a Component and returns its GameObject. A
    /// missing field or a null value throws.
    /// </summary>
    static GameObject Part(Component owner, string field)
    {
        object value = owner.GetType().GetField(field).GetValue(owner);
        return value as GameObject ?? ((Component)value).gameObject;
    }

    static GameObject Tagged(string name, string tag)
    {
        GameObject tagged = new GameObject(name);
        tagged.tag = tag;
        return tagged;
    }

    /// <summary>
    /// One character per object, "1" when it is active itself. For example, with only the first of
    /// two objects active, the result is "10".
    /// </summary>
    static string On(params GameObject[] objects) => string.Concat(objects.Select(o => o.activeSelf ? "1" : "0"));

    /// <summary>
    /// Allows 0.05 units of error and puts the actual vector in the failure message.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.05f, actual.ToString());

    // The battle level (Tank1 ahead left, Tank2 right, Tank3 later, hints hidden), played as the player
    // does; returns after each step the typed text, the Halt flags set and the hints shown.
    static List<string> PlayBattle<T>(bool turretStep) where T : MonoBehaviour
    {
        // The Halt flags are static and outlive a test, so every one is cleared before the battle
        // starts.
        foreach (string flag in Flags)
            typeof(T).GetField("Halt" + flag).SetValue(null, false);
        GameObject camera = Tagged("MainCamera", "MainCamera");
        camera.AddComponent<Camera>();
        CameraEffects zoom = camera.AddComponent<CameraEffects>();
        Transform turret = new GameObject("Turret").AddComponent<TurretAimScript>().transform;
        // ZoomDummy starts hidden; the first battle test checks that the tutorial turns it on.
        Fill(new GameObject("tempEvent").AddComponent<tempEvent>()).ZoomDummy.SetActive(false);
        T tutorial = Fill(new GameObject("Tutorial").AddComponent<T>());
        Func<string, GameObject> part = name => Part(tutorial, name);
        // Fill sets only Transform and GameObject fields, so the monitor and the TextMesh fields
        // are given real components here.
        typeof(T).GetField("TurretMonitor").SetValue(tutorial, new GameObject("TurretMonitor").AddComponent<Tank3DTurretRotationMonitor>());
        TextMesh text = new GameObject("TutorialText").AddComponent<TextMesh>();
        text.transform.parent = part("TutorialPanel").transform;
        typeof(T).GetField("TutorialText").SetValue(tutorial, text);
        // Tanks 1 to 3 are tagged EnemyTank and given health. Tank1 is placed at x = -50 (ahead
        // left); Tank2 and Tank3 are at x = 50 (ahead right), all at z = 50.
        for (int i = 1; i <= 3; i++)
        {
            part("Tank" + i).tag = "EnemyTank";
            part("Tank" + i).AddComponent<HealthController>();
            part("Tank" + i).transform.position = new Vector3(i == 1 ? -50 : 50, 0, 50);
        }
        // These hints and later targets start hidden, so any that appear in a state were shown by
        // the tutorial.
        foreach (string hidden in "FireButton ZoomArrow Left Right JoystickPressArrow TurretMonitor Tank3 TankEncounter1 TankEncounter2".Split(' '))
            part(hidden).SetActive(false);

        List<string> states = new List<string>();
        // Runs the player action, waits five seconds for typing and transitions, then records
        // "text | halt flags | visible hints". The first state is the Drive text, with Rotation
        // halted and only JoystickPressArrow shown.
        Action<Action> step = act =>
        {
            act();
            Host.Seconds(5);
            states.Add(text.text.Replace('\n', ' ') + " | " + string.Join(" ", Flags.Where(f => (bool)typeof(T).GetField("Halt" + f).GetValue(null)))
                + " | " + string.Join(" ", "ButtonFire ButtonZoom FireButton ZoomButton ZoomArrow Left Right JoystickPressArrow TurretMonitor".Split(' ').Where(h => part(h).activeSelf)));
        };
        // Sets health to 0 directly; the tutorial has to notice the death itself.
        Action<string> kill = tank => part(tank).GetComponent<HealthController>().health = 0;
        step(() => { });
        Assert.Equal(Drive + " | Rotation | JoystickPressArrow", states[0]);
        Near(Vector3.zero, part("TutorialPanel").transform.localPosition);
        // Only the versions that begin at the arrow trail get this step. Encounter 0 fires, which
        // must reveal Tank3 and TankEncounter1 and hide TankEncounter0, and the turret is then
        // aimed at Tank1.
        if (turretStep)
        {
            step(() => Tank3DEncounter.OnTankEncounter(0));
            Assert.True(part("Tank3").activeSelf && part("TankEncounter1").activeSelf && !part("TankEncounter0").activeSelf);
            step(() => turret.LookAt(part("Tank1").transform));
        }
        step(() => kill("Tank1"));
        Assert.True(part("TankEncounter2").activeSelf);
        // Zoom in, aim at Tank2, kill it, then zoom out again, recording a state after each
        // action.
        step(zoom.changeZoom);
        step(() => turret.LookAt(part("Tank2").transform));
        step(() => kill("Tank2"));
        step(zoom.changeZoom);
        Assert.True(part("Tank3").activeSelf && part("TutorialPanel").activeSelf && !part("TankEncounter3").activeSelf);
        // Tank3's death is not a step. 2.1 s later the panel must be hidden.
        kill("Tank3");
        Host.Seconds(2.1f);
        Assert.False(part("TutorialPanel").activeSelf);
        // Zooming in and out again after the last step changes nothing.
        step(zoom.changeZoom);
        step(zoom.changeZoom);
        // states[^3] is the state after the last zoom out. Zooming in and out twice more must
        // leave it unchanged.
        Assert.Equal(states[^3], states[^1]);
        // The first state was checked above and the two repeat zooms add nothing, so only the
        // states between them are returned.
        return states.Skip(1).SkipLast(2).ToList();
    }

    [Fact]
    public void GamePlayTutorialRunsFromTheArrowTrailToTank3()
    {
        // Seven states follow: turn left, destroy Tank1, zoom, turn right, shoot the soldier, zoom
        // out, and the final hint with the buttons left on.
        Assert.Equal(new[] {
            TurnLeft + " | Movement RightRotation | Left TurretMonitor",
            "Great ! There is a enemy tank ready to attack. Destroy it ! | Movement Rotation RightRotation | ButtonFire",
            Zoom + " | Movement Rotation RightRotation | ButtonFire ButtonZoom ZoomButton ZoomArrow",
            RightStep,
            "Great ! There is a soldier standing. Kill it | Movement Rotation | ButtonFire FireButton",
            ZoomOutStep,
            Last + " |  | ButtonFire ButtonZoom" }, PlayBattle<Tank3DGamePlayTutorial>(true));
        Assert.Equal(new[] { Tank1, Zoomed, Tank2, Tank3, Result }, GAManager.DesignEvents);
        Assert.True(Object.FindObjectOfType<tempEvent>().ZoomDummy.activeSelf);
    }

    /// <summary>
    /// This version skips the zoom hints: the right-turn state repeats after the kill and the zoom,
    /// and the aim state repeats after the kill and the zoom out.
    /// </summary>
    [Fact]
    public void TutorialTurnsRightToTank2AsSoonAsTank1Dies()
    {
        Assert.Equal(new[] {
            TurnLeft + " | Movement RightRotation | Left TurretMonitor",
            Aim + " | Movement Rotation RightRotation | ButtonFire FireButton",
            RightStep,
            RightStep,
            AimStep,
            AimStep,
            Last + " |  | ButtonFire" }, PlayBattle<TUTORIAL>(true));
        // Here the Funnel event is sent after Tank1 rather than before it.
        Assert.Equal(new[] { Tank1, Funnel, Zoomed, Tank2, Tank3, Result }, GAManager.DesignEvents);
    }

    [Fact]
    public void ZoomVersionStartsAtTank1AndTeachesTheZoom()
    {
        // Without the turret step, the first recorded state is already the zoom hint with the
        // arrow still shown.
        Assert.Equal(new[] {
            Zoom + " | Rotation | ButtonFire ButtonZoom ZoomButton ZoomArrow JoystickPressArrow",
            RightStep,
            AimStep,
            ZoomOutStep,
            Last + " |  | ButtonFire ButtonZoom" }, PlayBattle<Tank3DGamePlayTutorialZoom>(false));
        Assert.Equal(new[] { Tank1, Zoomed, Tank2, Tank3, Result }, GAManager.DesignEvents);
    }

    // A trigger zone, the level controller and enemies; the player's tank waits outside.
    static List<int> Zone(int enemies, out Tank3DEncounter zone, out GameObject player)
    {
        List<int> ids = new List<int>();
        Tank3DEncounter.OnTankEncounter = ids.Add;
        new GameObject("LevelController").AddComponent<Tank3DLevelController>();
        for (int i = 0; i < enemies; i++)
            Tagged("Enemy" + i, "EnemyTank");
        zone = Fill(new GameObject("TankEncounter0").AddComponent<Tank3DEncounter>());
        zone.gameObject.AddComponent<BoxCollider>().size = Vector3.one * 10;
        // A trigger box reports the tank entering without any physical collision.
        zone.collider.isTrigger = true;
        player = Tagged("PlayerTank", "PlayerTank");
        player.AddComponent<BoxCollider>();
        player.transform.position = new Vector3(0, 0, -30);
        return ids;
    }

    [Fact]
    public void EncounterZoneReportsOnEntryAndEveryFiveSeconds()
    {
        Constants.Selected_Level = 0;
        // Reports come once on entry and then every five seconds while the tank stays inside;
        // leaving stops them. Entering, leaving and entering again, then waiting 5.1 s, takes the
        // count from 2 to 5: two entries plus one periodic report.
        List<int> ids = Zone(5, out Tank3DEncounter zone, out GameObject player);
        Host.Seconds(1);
        Assert.Empty(ids);
        player.transform.position = Vector3.zero;
        Host.Frame();
        Assert.Single(ids);
        // At level 0 the zone shows TutorialEncounter and keeps LevelEncounter hidden.
        Assert.Equal("10", On(zone.TutorialEncounter, zone.LevelEncounter));
        Host.Seconds(4.8f);
        Assert.Single(ids);
        Host.Seconds(0.3f);
        Assert.Equal(2, ids.Count);
        player.transform.position = new Vector3(0, 0, -30);
        Host.Seconds(6);
        Assert.Equal(2, ids.Count);
        player.transform.position = Vector3.zero;
        Host.Frame();
        player.transform.position = new Vector3(0, 0, -30);
        Host.Frame();
        player.transform.position = Vector3.zero;
        Host.Seconds(5.1f);
        Assert.Equal(5, ids.Count);
    }

    [Fact]
    public void TurretMonitorReadsTheSignAndCountsTurnsWhileEnabled()
    {
        TurretAimScript turret = new GameObject("Turret").AddComponent<TurretAimScript>();
        Transform pivot = new GameObject("Pivot").transform;
        pivot.parent = turret.transform;
        Tank3DTurretRotationMonitor monitor = new GameObject("TurretMonitor").AddComponent<Tank3DTurretRotationMonitor>();
        monitor.Pivot = pivot;
        // With its Pivot under the turret, the monitor finds that TurretAimScript on its own.
        Assert.Same(turret, monitor.Turret);
        pivot.Rotate(new Vector3(0, -30, 0), Space.Self);
        // A local yaw of -30° reads back as "30".
        Assert.Equal(30f, float.Parse(monitor.Sign), 3);
        Joystick.OnTurnTurretLeft(-25f);
        Joystick.OnTurnTurretRight(25f);
        Assert.Equal("11", Done(monitor));
        // Disabling the monitor must unsubscribe both joystick callbacks.
        monitor.gameObject.SetActive(false);
        Assert.Null(Joystick.OnTurnTurretLeft ?? Joystick.OnTurnTurretRight);
    }

    // The monitor's left and right steps, "1" once done.
    static string Done(Tank3DTurretRotationMonitor monitor) => string.Concat(new[] { "IsLeftDone", "IsRightDone" }.Select(
        flag => (bool)typeof(Tank3DTurretRotationMonitor).GetField(flag, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(monitor) ? "1" : "0"));

    [Fact]
    public void ArrowTrailShowsOneArrowAtATimeThenStartsAgain()
    {
        // The trail starts inactive so the animator starts only when the test enables it.
        GameObject trail = new GameObject("ArrowAnimator");
        trail.SetActive(false);
        Tank3DAnimator animator = trail.AddComponent<Tank3DAnimator>();
        animator.Arrows = Enumerable.Range(0, 3).Select(i => new GameObject("Arrow" + i).transform).ToArray();
        animator.ArrowsPerSecond = 4;
        Func<string> shown = () => On(animator.Arrows.Select(a => a.gameObject).ToArray());
        trail.SetActive(true);
        Assert.Equal("000", shown());
        // At four arrows per second each 0.3 s wait shows one more arrow. After all three are
        // shown it starts again with just the first.
        foreach (string expected in new[] { "100", "110", "111", "100" })
        {
            Host.Seconds(0.3f);
            Assert.Equal(expected, shown());
        }
        trail.SetActive(false);
        // Disabling the trail leaves every arrow shown.
        Assert.Equal("111", shown());
    }

    [Fact]
    public void PointerPingPongsItsScaleOrItsPosition()
    {
        Tank3DTutorialPointerAnimation scaled = new GameObject("Scaled").AddComponent<Tank3DTutorialPointerAnimation>();
        Tank3DTutorialPointerAnimation moved = new GameObject("Moved").AddComponent<Tank3DTutorialPointerAnimation>();
        // Scaled has both flags but only its scale changes; its position stays at zero. Moved only
        // translates.
        scaled.IsScaleAnimation = scaled.IsTranslationAnimation = moved.IsTranslationAnimation = true;
        scaled.ScaleFactor = 0.7f;
        scaled.TranslationVector = moved.TranslationVector = Vector3.up * 30;
        Host.Seconds(0.5f);
        // Half a second in, both pointers are near their far end: scale 0.7 and height 30. After
        // another half second they are back near 1 and 0.
        Assert.InRange(scaled.transform.localScale.x, 0.7f, 0.73f);
        Assert.InRange(moved.transform.localPosition.y, 27f, 30f);
        Assert.Equal(Vector3.zero, scaled.transform.localPosition);
        Host.Seconds(0.5f);
        Assert.InRange(scaled.transform.localScale.x, 0.97f, 1f);
        Assert.InRange(moved.transform.localPosition.y, 0f, 3f);
    }

    [Fact]
    public void ZoomTutorialTypesTheHintThenShowsTheRocketButton()
    {
        // isZoom is static, so it is reset before the component starts.
        ZoomTutorial.isZoom = false;
        ZoomTutorial t = Fill(new GameObject("ZoomTutorial").AddComponent<ZoomTutorial>());
        CameraEffects zoom = Tagged("MainCamera", "MainCamera").AddComponent<CameraEffects>();
        t.cam = zoom.gameObject.AddComponent<Camera>();
        t.textmesh = t.tutorialText.AddComponent<TextMesh>();
        t.textmesh.text = "Hit zoom to see farther";
        Host.Frame();
        // The first frame cuts the text to its first letter. One second later the whole hint is
        // typed.
        Assert.Equal("H", t.textmesh.text);
        Func<string> shown = () => On(t.tutorialText, t.hand, t.hand2, t.fireButton, t.rocketButton);
        Host.Seconds(1);
        Assert.Equal("Hit zoom to see farther", t.textmesh.text);
        Assert.Equal("11000", shown());
        zoom.changeZoom();
        Host.Seconds(1.8f);
        Assert.False(ZoomTutorial.isZoom);
        // After zooming, the order (text, hand, hand2, fire, rocket) reads text, hand2 and rocket
        // shown. Once the enemy tank is destroyed, only the rocket button remains.
        Assert.Equal("10101", shown());
        Object.Destroy(t.enemyTank);
        Host.Frames(2);
        Assert.Equal("00001", shown());
    }

    [Fact]
    public void HelicopterTutorialFliesToTheHelicopterAndBack()
    {
        Tagged("PlayerTank", "PlayerTank");
        GameObject camera = Tagged("MainCamera", "MainCamera");
        HelicopterTutorial t = Fill(new GameObject("HelicopterTutorial").AddComponent<HelicopterTutorial>());
        t.cam = camera.AddComponent<Camera>();
        CameraEffects zoom = camera.AddComponent<CameraEffects>();
        t.textmesh = t.tutorialText.AddComponent<TextMesh>();
        t.textmesh.text = "Enemy helicopter incoming";
        // The helicopter's movement starts disabled; the tutorial must enable it at the end.
        t.heli.AddComponent<HelicpoterMoving>().enabled = false;
        t.autoAimButton.SetActive(false);
        t.cameraResetPosition.transform.position = new Vector3(0, 5, -10);
        // The characters follow the order heli, text, hand, autoAim, fire, rocket, zoom.
        Func<string> shown = () => On(t.heli, t.tutorialText, t.hand, t.autoAimButton, t.fireButton, t.rocketButton, t.zoomButton);
        Host.Seconds(1.1f);
        Assert.Equal("0000111", shown());
        zoom.changeZoom();
        Object.Destroy(t.enemyTank);
        // Killing the enemy unzooms the view, hides every button and moves the aim to (1000, 1000,
        // 100). Four seconds later the camera has flown out to the helicopter.
        Host.Seconds(1.2f);
        Assert.False(zoom.isZoomed);
        Assert.Equal("0000000", shown());
        Near(new Vector3(1000, 1000, 100), t.aim.transform.position);
        Host.Seconds(4);
        Assert.Equal("1100000", shown());
        Near(new Vector3(260.5f, 28.7f, -590.7f), t.heli.transform.position);
        Near(new Vector3(267.5f, 29.6f, -445.88f), camera.transform.position);
        Host.Seconds(2.5f);
        Assert.Equal("Enemy helicopter incoming", t.textmesh.text);
        Host.Seconds(3);
        // After the hint, the camera is back at cameraResetPosition and every control except the
        // text is shown.
        Near(new Vector3(0, 5, -10), camera.transform.position);
        Assert.Equal("1011111", shown());
        Assert.True(t.heli.GetComponent<HelicpoterMoving>().enabled);
    }

    [Fact]
    public void AirAndMinesTutorialShowsBackupThenTheAirStrike()
    {
        GameObject player = Tagged("PlayerTank", "PlayerTank");
        AirAndMinesTutorial t = Fill(new GameObject("AirAndMinesTutorial").AddComponent<AirAndMinesTutorial>());
        t.aircraftTutorial = true;
        t.cam = new GameObject("Camera").AddComponent<Camera>();
        t.TutorialText = new GameObject("TutorialText").AddComponent<TextMesh>();
        t.TutorialText.transform.parent = t.TutorialPanel;
        t.tank1.transform.position = new Vector3(0, 0, 100);
        foreach (GameObject tank in new[] { t.tank1, t.tank2, t.tank3 })
            tank.AddComponent<NavMeshAgent>();
        t.camTarget.transform.position = new Vector3(0, 20, 60);
        t.CamResetPos.transform.position = new Vector3(0, 5, -10);
        // The characters follow the order panel, ButtonFire, airStrike, Fire, Zoom, Pause,
        // Joystick, Gun, AutoAim.
        Func<string> shown = () => On(t.TutorialPanel.gameObject, t.ButtonFire.gameObject, t.airStrikButton, t.Fire, t.Zoom, t.Pause, t.Joystick, t.Gun, t.AutoAim);
        t.TutorialPanel.gameObject.SetActive(false);
        t.ButtonFire.gameObject.SetActive(false);
        t.airStrikButton.SetActive(false);
        Host.Frame();
        Assert.Same(player, t.player);
        Object.Destroy(t.firstTank);
        Host.Seconds(1);
        // After the first tank is destroyed, tank2 is sent at the player and tank1 moves toward
        // lower z.
        Assert.Equal(player.transform.position, t.tank2.GetComponent<NavMeshAgent>().destination);
        Assert.True(t.tank1.transform.position.z < 100);
        Host.Seconds(5);
        // Compared with the wrapped form at width 24, so the check does not depend on where the
        // lines break.
        Assert.Equal(Constants.ResolveTextSize("You have been surrounded by Enemies. Use Airstrike Button to attack Enemies from air", 24), t.TutorialText.text);
        Assert.Equal("100000000", shown());
        Near(new Vector3(0, 20, 60), t.cam.transform.position);
        Host.Seconds(3.2f);
        Near(new Vector3(0, 5, -10), t.cam.transform.position);
        Assert.Equal("111000000", shown());
        t.enableButtons();
        Host.Seconds(0.9f);
        // enableButtons shows the remaining controls. The panel stays up until between 0.9 s and
        // 1.1 s later.
        Assert.Equal("101111111", shown());
        Host.Seconds(0.2f);
        Assert.Equal("001111111", shown());
    }

    [Fact]
    public void EncounterIdIsRemainingEnemiesModFourAndLevelPicksTheObject()
    {
        // A non-zero level swaps the zone to LevelEncounter.
        Constants.Selected_Level = 3;
        List<int> ids = Zone(6, out Tank3DEncounter zone, out GameObject player);
        player.transform.position = Vector3.zero;
        Host.Frame();
        Assert.Equal("01", On(zone.TutorialEncounter, zone.LevelEncounter));
        // The 2.5 s offset puts each round of kills midway between two reports. Six enemies give
        // id 2 (6 mod 4), four give 0, and three give 3.
        Host.Seconds(2.5f);
        foreach (int kills in new[] { 2, 1 })
        {
            for (int i = 0; i < kills; i++)
                GameObject.FindGameObjectWithTag("EnemyTank").tag = "Untagged";
            Host.Seconds(5);
        }
        Assert.Equal(new[] { 2, 0, 3 }, ids);
    }

    [Fact]
    public void TurretMonitorCountsRightOnlyAfterLeftPassesTwentyDegrees()
    {
        Tank3DTurretRotationMonitor monitor = new GameObject("TurretMonitor").AddComponent<Tank3DTurretRotationMonitor>();
        // Right turns do not count before the left is done, and left needs more than 20° in total.
        // -20 is not enough, an extra -1 completes it, and right likewise needs 20 + 1.
        Joystick.OnTurnTurretRight(30f);
        Joystick.OnTurnTurretLeft(-20f);
        Assert.Equal("00", Done(monitor));
        Joystick.OnTurnTurretLeft(-1f);
        Joystick.OnTurnTurretRight(20f);
        Assert.Equal("10", Done(monitor));
        Joystick.OnTurnTurretRight(1f);
        Assert.Equal("11", Done(monitor));
    }

    /// <summary>
    /// Raises every Halt flag while a tutorial of type T exists. Host.Clear must leave them all
    /// false again.
    /// </summary>
    static void Released<T>() where T : MonoBehaviour
    {
        new GameObject("Tutorial").AddComponent<T>();
        foreach (string flag in Flags)
            typeof(T).GetField("Halt" + flag).SetValue(null, true);
        Host.Clear();
        Assert.DoesNotContain(Flags, flag => (bool)typeof(T).GetField("Halt" + flag).GetValue(null));
    }

    [Fact]
    public void LeavingABattleTutorialReleasesEveryHaltFlag()
    {
        Released<Tank3DGamePlayTutorial>();
        Released<TUTORIAL>();
        Released<Tank3DGamePlayTutorialZoom>();
    }

    [Fact]
    public void TextWrapsIntoLinesOfTheWidthKeepingWordsWhole()
    {
        // "Use Joystick to maneuvre" is exactly 24 characters, and adding " trail" to the
        // 20-character second line would pass 24. A 20-letter word wider than 10 stands alone on
        // its line, and trailing spaces are dropped.
        Assert.Equal("Use Joystick to maneuvre\ntank along the arrow\ntrail", Constants.ResolveTextSize(Drive, 24));
        Assert.Equal("Go\nSupercalifragilistic\nnow", Constants.ResolveTextSize("Go Supercalifragilistic now", 10));
        Assert.Equal("Use Airstrike", Constants.ResolveTextSize("Use Airstrike      ", 24));
    }
}
