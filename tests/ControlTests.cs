/*
 * Drives the player's tank with simulated key presses and joystick drags and checks the resulting
 * position, hull and turret angles, camera shake, rockets and sound play counts. Each test first
 * calls Level, and the stick tests also call Joystick. Hold and Drag keep input applied for a
 * number of frames, then release it and run one more frame. The constructor clears the static
 * tutorial halt flags that one test sets, because the other tests rely on them being off. Under
 * the host's timing, 30 frames of full input drive the tank 10 units.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Driving, turning and firing the player's tank from the keyboard and the joystick, and the sound
/// manager's effects, in a scene built as a level holds them.
/// </summary>
public class ControlTests : SceneTest
{
    TankController tank;
    Tank3DSoundManager sound;
    CameraEffects cameraEffects;
    CNJoystick joystick;

    public ControlTests()
    {
        Halt(false, false, false, false);
    }

    static void Halt(bool movement, bool rotation, bool left, bool right)
    {
        Tank3DGamePlayTutorial.HaltMovement = movement;
        Tank3DGamePlayTutorial.HaltRotation = rotation;
        Tank3DGamePlayTutorial.HaltLeftRotation = left;
        Tank3DGamePlayTutorial.HaltRightRotation = right;
    }

    // The SoundManager, the MainCamera, and the player's tank with its turret and the launcher on
    // the turret tip, its rocket prefab parked out of the way.
    void Level()
    {
        GameObject soundManager = new GameObject("SoundManager");
        sound = soundManager.AddComponent<Tank3DSoundManager>();
        // Each effect has its own AudioSource, so the play counts can be read separately.
        sound.TankMove = soundManager.AddComponent<AudioSource>();
        sound.TankFire = soundManager.AddComponent<AudioSource>();
        sound.Garage = soundManager.AddComponent<AudioSource>();
        GameObject mainCamera = new GameObject("MainCamera");
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        cameraEffects = mainCamera.AddComponent<CameraEffects>();

        GameObject body = new GameObject("PlayerTank1");
        body.tag = "PlayerTank";
        body.AddComponent<BoxCollider>();
        GameObject turret = new GameObject("Turret");
        turret.transform.parent = body.transform;
        GameObject tip = new GameObject("turretTip");
        tip.transform.parent = turret.transform;
        // The tip sits 3 units in front of the turret, and rockets are launched from there.
        tip.transform.localPosition = new Vector3(0, 0, 3);
        HelicopterRocketController launcher = tip.AddComponent<HelicopterRocketController>();
        launcher.smoke = new GameObject("Smoke");
        GameObject rocket = new GameObject("Rocket");
        rocket.transform.position = new Vector3(0, -1000, 0);
        rocket.AddComponent<HelicpoterRocketScript>();
        launcher.rocketConstant = rocket.AddComponent<ConstantForce>();
        tank = body.AddComponent<TankController>();
        tank.TankTurret = turret;
    }

    // The on-screen joystick on the HUD, wired before it is enabled.
    SingleJoyStickController Joystick()
    {
        GameObject hud = new GameObject("Joystick");
        // The object stays inactive while its fields are wired, so the components start up only
        // after SetActive(true) with everything set.
        hud.SetActive(false);
        joystick = hud.AddComponent<CNJoystick>();
        SingleJoyStickController controller = hud.AddComponent<SingleJoyStickController>();
        controller.joystick = joystick;
        controller.Tank = tank;
        controller.TankBody = tank.gameObject;
        controller.turretRotate = hud.AddComponent<AudioSource>();
        // Volume starts at 0; the tests check that it rises while the turret turns and fades
        // afterwards.
        controller.turretRotate.volume = 0;
        hud.SetActive(true);
        return controller;
    }

    static void Hold(KeyCode key, int frames)
    {
        Host.Press(key);
        Host.Frames(frames);
        Host.Release(key);
        // The frame after release lets the controllers react to the key being up.
        Host.Frame();
    }

    void Drag(float x, float y, int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            joystick.Drag(new Vector3(x, y, 0));
            Host.Frame();
        }
        // Lift releases the stick, and the following frame applies the release.
        joystick.Lift();
        Host.Frame();
    }

    float Z { get { return tank.transform.position.z; } }
    float TurretYaw { get { return Signed(tank.TankTurret.transform.eulerAngles.y); } }

    static float Signed(float angle)
    {
        // Maps 0 to 360 onto -180 to 180; for example, 337.5 becomes -22.5.
        return angle > 180 ? angle - 360 : angle;
    }

    [Fact]
    public void KeyboardDrivesTurnsAndFires()
    {
        Level();
        tank.gameObject.AddComponent<KeyBoardController>().Tank = tank;

        // 30 frames forward, then 10 idle frames, leave the tank at z 10.
        Hold(KeyCode.UpArrow, 30);
        Host.Frames(10);
        Assert.Equal(10f, Z, 3);
        // Right arrow turns the hull to yaw 45 over 30 frames; A turns the turret 30 degrees left
        // relative to the hull.
        Hold(KeyCode.RightArrow, 30);
        Hold(KeyCode.A, 30);
        Assert.Equal(45f, tank.transform.eulerAngles.y, 2);
        Assert.Equal(-30f, Signed(tank.TankTurret.transform.localEulerAngles.y), 2);

        Hold(KeyCode.Space, 1);
        // Firing shakes the camera, which is back at rest within half a second; by then the rocket
        // is more than 30 units away.
        Assert.NotEqual(Vector3.zero, cameraEffects.transform.localPosition);
        Host.Seconds(0.5f);
        Assert.Equal(Vector3.zero, cameraEffects.transform.localPosition);
        GameObject rocket = GameObject.Find("Rocket(Clone)");
        Assert.True(Vector3.Distance(rocket.transform.position, tank.transform.position) > 30);
    }

    [Fact]
    public void JoystickDrivesAndTurnsTheTurret()
    {
        Level();
        SingleJoyStickController controller = Joystick();
        Tank3DTurretRotationMonitor monitor = new GameObject("TurretMonitor").AddComponent<Tank3DTurretRotationMonitor>();
        monitor.Pivot = tank.TankTurret.transform;

        // Stick up for 30 frames drives 10 units; stick left for 45 frames turns the turret to
        // -22.5, with the rotate sound louder than 0.5.
        Drag(0, 1, 30);
        Assert.Equal(10f, Z, 3);
        Drag(-1, 0, 45);
        Assert.Equal(-22.5f, TurretYaw, 2);
        Assert.True(controller.turretRotate.volume > 0.5f);
        // After 90 frames to the right, the monitor's Sign reads -22.5 and both of its private
        // done flags, read by reflection, are set.
        Drag(1, 0, 90);
        Assert.Equal(-22.5f, float.Parse(monitor.Sign), 2);
        foreach (string done in new[] { "IsLeftDone", "IsRightDone" })
            Assert.True((bool)typeof(Tank3DTurretRotationMonitor).GetField(done, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(monitor));
        Host.Seconds(2);
        // Two seconds without turning fade the rotate sound below 0.01.
        Assert.True(controller.turretRotate.volume < 0.01f);
    }

    [Fact]
    public void SoundManagerPlaysAndStopsTheEffects()
    {
        Level();
        Host.Frame();
        // One fire and two moveForward calls play each sound once; the move sound keeps playing
        // until setIdle.
        tank.fireRocket();
        tank.moveForward();
        tank.moveForward();
        Assert.Equal(1, sound.TankFire.plays);
        Assert.Equal(1, sound.TankMove.plays);
        Assert.True(sound.TankMove.isPlaying);
        tank.setIdle();
        Assert.False(sound.TankMove.isPlaying);

        sound.Play(Tank3DSoundManager.Sound.Garage);
        Host.Seconds(0.5f);
        Assert.Equal(1, sound.Garage.plays);
        // Garage has played a second time by 3.5 s.
        Host.Seconds(3);
        Assert.Equal(2, sound.Garage.plays);
    }

    [Fact]
    public void JoystickDeadBandTurnsWithoutDriving()
    {
        Level();
        Joystick();
        // Neither small drag drives the tank; together they turn the turret 3 degrees.
        Drag(0.05f, 0.05f, 30);
        Drag(0.2f, 0.25f, 30);
        Assert.Equal(0f, Z);
        Assert.Equal(3f, TurretYaw, 2);
        // Stick half down for 30 frames backs the tank up 10 units, the same distance full up
        // drives forward.
        Drag(0, -0.5f, 30);
        Assert.Equal(-10f, Z, 3);
    }

    [Fact]
    public void TutorialHaltFlagsHoldTheLockedAxes()
    {
        Level();
        Joystick();
        // HaltMovement blocks driving, and HaltRotation then blocks turret turns in both
        // directions.
        Halt(true, false, false, false);
        Drag(0, 1, 30);
        Assert.Equal(0f, Z);
        Halt(false, true, false, false);
        Drag(1, 0, 30);
        Assert.Equal(0f, TurretYaw, 2);
        // HaltLeftRotation blocks only left turns, so a right drag still gives 15 degrees over 30
        // frames.
        Halt(false, false, true, false);
        Drag(-1, 0, 30);
        Assert.Equal(0f, TurretYaw, 2);
        Drag(1, 0, 30);
        Assert.Equal(15f, TurretYaw, 2);
        // HaltRightRotation blocks the right drag, while the left drag brings the turret back to
        // 0.
        Halt(false, false, false, true);
        Drag(1, 0, 30);
        Drag(-1, 0, 30);
        Assert.Equal(0f, TurretYaw, 2);
        Halt(false, false, false, false);
    }

    [Fact]
    public void SoundOffSilencesEveryEffect()
    {
        // Sound is switched off before Level builds the scene; with it off, no effect counts a
        // play, and after switching back to 1, firing plays again.
        PlayerPrefs.SetInt(PreferenceManager.SOUND_STATUS, 0);
        Level();
        tank.gameObject.AddComponent<KeyBoardController>().Tank = tank;
        Hold(KeyCode.UpArrow, 5);
        Hold(KeyCode.Space, 1);
        sound.Play(Tank3DSoundManager.Sound.Garage);
        Host.Seconds(4);
        Assert.Equal(0, sound.TankMove.plays + sound.TankFire.plays + sound.Garage.plays);
        PlayerPrefs.SetInt(PreferenceManager.SOUND_STATUS, 1);
        Hold(KeyCode.Space, 1);
        Assert.Equal(1, sound.TankFire.plays);
    }
}
