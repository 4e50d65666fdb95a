/*
 * Tests the main-menu tutorial manager as it picks and runs the pre-play tutorial or the post-play
 * upgrade tutorial. Menu stores the progress flags and tutorial level track, builds the menu scene
 * and runs one frame, so the manager reads that state when it starts. Each test then presses the
 * same menu and store handlers a player would. Host advances time so typed hints and fades can
 * settle. The tests then check highlight text, active states, Constants.IsBackAllowed, the stored
 * progress and the analytics events.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
    /// <summary>
    /// Set by Menu so a test can press menu and store buttons after building the scene; they stay
    /// null until Menu runs.
    /// </summary>
    MainMenu menu;
    NewStoreScript store;

    /// <summary>
    /// These are static values that a previous test may have changed, and they decide which
    /// tutorial is chosen. Resetting them gives every test the same fresh start: back forbidden,
    /// level 0, episode 0, tutorials allowed and no level data loaded.
    /// </summary>
    public MenuTests()
    {
        Constants.IsBackAllowed = false;
        Constants.Selected_Level = 0;
        Constants.CURRENT_EPISODE = 0;
        MainMenu.IsTutorialAllowed = true;
        LMC.currentLevelData = null;
    }

    // The menu scene as the menu holds it: the fade object, the menu and store buttons, and the
    // manager with both tutorials inactive, each highlight holding an empty TextMesh.
    Tank3DMenuTutorialManager Menu(int preDone, int postDone, int track)
    {
        // Stored before any component exists, so the manager finds them on its first frame. For
        // example, Menu(1, 0, 3) means pre-play done, post-play not done and track 3, which the
        // theory below expects to show the upgrade tutorial.
        Tank3DMenuTutorialManager.SetPrePlayTutorialDone(preDone);
        Tank3DMenuTutorialManager.SetPostPlayTutorialDone(postDone);
        Tank3DMenuTutorialManager.SetTutorialLevelTrack(track);
        // The later fade check finds this object by the name "fadeIn".
        new GameObject("fadeIn").AddComponent<CameraFade>();
        menu = new GameObject("MainMenu").AddComponent<MainMenu>();
        store = new GameObject("Store").AddComponent<NewStoreScript>();
        Tank3DMenuTutorialManager manager = new GameObject("TutorialManager").AddComponent<Tank3DMenuTutorialManager>();
        // Tutorial returns both tutorials inactive, so any tutorial that is active after the frame
        // was switched on by the manager.
        manager.PrePlayTutorial = Tutorial<Tank3DBeforePlayTutorial>();
        manager.PostPlayTutorial = Tutorial<Tank3DPostPlayTutorial>();
        Host.Frame();
        return manager;
    }

    /// <summary>
    /// Builds an inactive tutorial object and fills its public object fields. Each public instance
    /// field declared on T itself is cast to Transform, so every such field must be one. Each is
    /// parented under the tutorial and given a child "Text" holding an empty TextMesh, which Text
    /// reads back.
    /// </summary>
    static T Tutorial<T>() where T : MonoBehaviour
    {
        GameObject tutorial = new GameObject(typeof(T).Name);
        // Deactivated before the component is added, so the tutorial does not start until the
        // manager turns it on.
        tutorial.SetActive(false);
        T component = Fill(tutorial.AddComponent<T>());
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            Transform highlight = (Transform)field.GetValue(component);
            highlight.parent = tutorial.transform;
            new GameObject("Text").AddComponent<TextMesh>().transform.parent = highlight;
        }
        return component;
    }

    /// <summary>
    /// Returns "" while the tutorial has not typed into that highlight; the first back press in the
    /// upgrade test relies on this.
    /// </summary>
    static string Text(Transform highlight)
    {
        return highlight.Find("Text").GetComponent<TextMesh>().text;
    }

    [Fact]
    public void MenuShowsPrePlayTutorialFirstAndNeitherOnceBothAreDone()
    {
        Tank3DMenuTutorialManager manager = Menu(0, 0, 0);
        Assert.True(manager.PrePlayTutorial.gameObject.activeSelf);
        Assert.False(manager.PostPlayTutorial.gameObject.activeSelf);
        Assert.False(Constants.IsBackAllowed);

        // Empties the scene so the second build does not sit beside the first menu objects, and
        // "fadeIn" finds the new fade.
        Host.Clear();
        manager = Menu(1, 1, 3);
        Assert.False(manager.PrePlayTutorial.gameObject.activeSelf);
        Assert.False(manager.PostPlayTutorial.gameObject.activeSelf);
        Assert.True(Constants.IsBackAllowed);
    }

    [Fact]
    public void PrePlayTutorialHintsPlayThenFadesIntoTheFirstBattle()
    {
        Tank3DBeforePlayTutorial pre = Menu(0, 0, 0).PrePlayTutorial;
        menu.PlayPressed();
        // Three seconds is enough for the hint to be fully typed, so the whole sentence can be
        // compared.
        Host.Seconds(3);
        Assert.Equal("Lets get familiar with what we have!", Text(pre.PlayEnforcer));
        Assert.False(pre.OptionsButton.gameObject.activeSelf);

        menu.Level1Pressed();
        Host.Seconds(1.1f);
        // After 1.1 s the fade is fully opaque and the play hint is gone. Each analytics event
        // extends the previous one with a ":"-separated stage.
        Assert.Equal(1f, GameObject.Find("fadeIn").GetComponent<CameraFade>().alpha);
        Assert.False(pre.PlayEnforcer.gameObject.activeSelf);
        Assert.Equal(new[] { "Welcome", "Welcome:Play", "Welcome:Play:Battle" }, GAManager.DesignEvents);
    }

    [Fact]
    public void UpgradeTutorialLeadsThroughTheStoreIntoLevel1OnAFreshStart()
    {
        string loaded = null;
        // Host.Scenes maps a scene name to a builder that runs when that scene loads. The loading
        // scene adds a switch script, and the level scene only records that it was reached.
        Host.Scenes["LoadingScene"] = () => new GameObject("Switch").AddComponent<SwitchScreenScript>();
        Host.Scenes["LevelScene1"] = () => loaded = "LevelScene1";
        Tank3DPostPlayTutorial post = Menu(1, 0, 3).PostPlayTutorial;
        Assert.True(post.gameObject.activeSelf);
        Assert.False(Constants.IsBackAllowed);

        // The LevelsEnforcer text is still "" after this press, which shows that back did not move
        // the tutorial on.
        menu.BackPressed(); // forbidden before the upgrade
        Host.Seconds(2.5f);
        Assert.Equal("", Text(post.LevelsEnforcer));
        menu.UpgradePressed();
        store.DamagePressed();
        store.UpgradeWithCashPressed();
        store.DamagePressed(); // the turret event that follows an upgrade keeps the highlight off
        Host.Seconds(2.5f);
        Assert.True(Constants.IsBackAllowed);
        // After the purchase, every store-step highlight and the cash button are hidden and only
        // the back hint remains.
        Assert.False(post.StoreEnforcer.gameObject.activeSelf || post.TurretEnforcer.gameObject.activeSelf
            || post.UpgradeEnforcer.gameObject.activeSelf || post.CashButton.gameObject.activeSelf);
        Assert.Equal("Hit back button to go back", Text(post.BackEnforcer));

        menu.BackPressed();
        Host.Seconds(2.5f);
        Assert.False(post.BackEnforcer.gameObject.activeSelf);
        Assert.Equal("Select Battle button to\ncontinue", Text(post.LevelsEnforcer));

        // Play ends the tutorial: the post-play flag is stored and the track goes from 3 to 1. LMC
        // holds the very object returned for (0, 0). The load passes through LoadingScene and then
        // reaches LevelScene1.
        menu.PlayPressed();
        Host.Frames(2);
        Assert.True(Tank3DMenuTutorialManager.IsPostPlayTutorialDone());
        Assert.Equal(1, Tank3DMenuTutorialManager.GetTutorialLevelTrack());
        Assert.Same(LevelDataLoader.Instance.getLevelData(0, 0), LMC.currentLevelData);
        Assert.Equal("LevelScene1", loaded);
    }

    [Theory]
    [InlineData(0, 3, true, false)]   // the pre-play tutorial wins over the upgrade one
    [InlineData(1, 3, true, true)]    // the upgrade tutorial at track 3
    [InlineData(1, 2, true, false)]   // not at another track
    [InlineData(1, 3, false, false)]  // nor when not allowed
    public void MenuPicksATutorialFromTheFlags(int preDone, int track, bool allowed, bool postShown)
    {
        // Set before Menu builds the scene, so the manager sees it on its first frame; the
        // constructor resets it to true.
        MainMenu.IsTutorialAllowed = allowed;
        Tank3DMenuTutorialManager manager = Menu(preDone, 0, track);
        Assert.Equal(preDone == 0, manager.PrePlayTutorial.gameObject.activeSelf);
        Assert.Equal(postShown, manager.PostPlayTutorial.gameObject.activeSelf);
        // Back is allowed only when the pre-play tutorial is done and the upgrade tutorial is not
        // shown. For example, row (1, 2, true, false) shows neither tutorial and allows back.
        Assert.Equal(preDone == 1 && !postShown, Constants.IsBackAllowed);
    }

    [Fact]
    public void EnginePathLeadsToTheUpgradeAndThenToBack()
    {
        Tank3DPostPlayTutorial post = Menu(1, 0, 3).PostPlayTutorial;
        // This is the engine branch of the store step. A clip-size press hides EngineEnforcer and
        // moves the hint to the upgrade button, and buying then leads to back, as on the damage
        // path.
        menu.UpgradePressed();
        store.ClipSizePressed();
        Host.Seconds(2.5f);
        Assert.False(post.EngineEnforcer.gameObject.activeSelf);
        Assert.Equal("Select upgrade for upgrades", Text(post.UpgradeEnforcer));

        store.UpgradeWithCashPressed();
        Host.Seconds(2.5f);
        Assert.False(post.UpgradeEnforcer.gameObject.activeSelf);
        Assert.True(Constants.IsBackAllowed);
        Assert.Equal("Hit back button to go back", Text(post.BackEnforcer));
    }
}
