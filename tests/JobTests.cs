/*
 * Drives the app end to end through Host, as a user would. Each test writes stored choices, opens
 * a scene with Host.Open or Host.Start and sends action lines with Host.Act. It then checks the
 * returned status line, PlayerPrefs, the sky and the scene's objects. The constructor resets the
 * stored choices, the tour preset, the phone's orientation and the volume before each test.
 * Counters it leaves alone, such as Handheld.vibrations, are compared as differences. The helpers
 * see only active objects, since FindObjectsOfType and GameObject.Find skip inactive ones.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The jobs of shared/JOBS.md, run through the example's host as a user runs them.</summary>
public class JobTests
{
    const string Heptapyrgion = "01. Heptapyrgion - Genti Kule";
    const string LastPanorama = "17b. White Tower (inside)";

    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before each one. Time.time,
    /// frameCount, the sky and the vibration count carry over between tests.
    /// </summary>
    public JobTests()
    {
        // A fresh phone.
        PlayerPrefs.DeleteAll();
        ApplicationModel.startMaterialToLoad = null;
        Cardboard.deviceOrientation = Quaternion.identity;
        AudioListener.volume = 1;
    }

    /// <summary>
    /// Like Host.Start for any scene: the zero-length wait runs just the frame that starts the
    /// scene's scripts.
    /// </summary>
    static string Open(string scene)
    {
        Host.Open(scene);
        return Host.Act("wait 0");
    }

    static T Find<T>() => Object.FindObjectOfType<T>();

    static string[] Hotspots() => Object.FindObjectsOfType<ObjectTrigger>().Select(t => t.gameObject.name).ToArray();

    static Text Label() => GameObject.Find("label").GetComponent<Text>();

    static float Reticle() => GameObject.Find("reticle").GetComponent<RectTransform>().sizeDelta.x;

    /// <summary>
    /// Compares forward directions: a dot product above 0.9999 allows under about 0.8 degrees
    /// between them.
    /// </summary>
    static void Facing(float pitch, float yaw, Transform view) =>
        Assert.True(Vector3.Dot(Quaternion.Euler(pitch, yaw, 0) * Vector3.forward, view.TransformDirection(Vector3.forward)) > 0.9999f);

    [Fact]
    public void MenuStartWritesMissingDefaults()
    {
        var status = Host.Start();

        // With nothing stored, starting the menu writes English, VR 1 and sound ON, and leaves the
        // volume at 1.
        Assert.Equal(("English", 1, "ON", 1f), (PlayerPrefs.GetString("Language"), PlayerPrefs.GetInt("VR"), PlayerPrefs.GetString("Sound"), AudioListener.volume));
        Assert.Contains("background EN", status);
    }

    [Fact]
    public void MenuStartKeepsStoredChoicesShowsGreekAndMutes()
    {
        PlayerPrefs.SetString("Language", "Greek");
        PlayerPrefs.SetInt("VR", 0);
        PlayerPrefs.SetString("Sound", "OFF");

        var status = Host.Start();

        Assert.Equal(("Greek", 0, "OFF", 0f), (PlayerPrefs.GetString("Language"), PlayerPrefs.GetInt("VR"), PlayerPrefs.GetString("Sound"), AudioListener.volume));
        Assert.Contains("background GR", status);
    }

    [Fact]
    public void ClearPrefsWipesStoredChoicesBeforeTheDefaults()
    {
        PlayerPrefs.SetString("Language", "Greek");
        PlayerPrefs.SetInt("HandRotation", 1);
        Host.Open("MainMenu");
        // Set between the load and the first frame, so MainMenu's Start already sees it.
        Find<MainMenu>().clearPrefs = true;

        Host.Act("wait 0");

        Assert.Equal("English", PlayerPrefs.GetString("Language"));
        Assert.False(PlayerPrefs.HasKey("HandRotation"));
    }

    [Theory]
    [InlineData("StartSettings", "Settings")]
    [InlineData("StartVirtualTour", "selectState")]
    [InlineData("openCredits", "credits")]
    public void MenuButtonsOpenTheirScenes(string button, string scene)
    {
        Host.Start();

        // The press runs one frame, which ends in the requested load, and Act's catch-up frame
        // then starts the new scene.
        Assert.StartsWith(scene + " ", Host.Act("press " + button));
    }

    [Fact]
    public void SettingsShowStoredChoicesAndEscapeReturnsToTheMenu()
    {
        PlayerPrefs.SetInt("VR", 1);
        PlayerPrefs.SetString("Language", "Greek");
        PlayerPrefs.SetString("Sound", "OFF");

        // Stored VR 1, Greek and OFF show as slider values 0, 1 and 1.
        Assert.Contains("sliders VR=0 language=1 sound=1", Open("Settings"));
        Assert.StartsWith("MainMenu ", Host.Act("key Escape"));
    }

    [Fact]
    public void SettingsSwitchesFlipStoredValuesSlidersAndVolume()
    {
        Host.Start();
        Host.Act("press StartSettings");

        // Starting from the defaults (VR 1, English and ON), each switch flips its choice, and a
        // second round flips them back.
        Host.Act("press SwitchCBMode");
        Host.Act("press SwitchLanguage");
        Assert.Contains("sliders VR=1 language=1 sound=1", Host.Act("press SwitchSound"));
        Assert.Equal((0, "Greek", "OFF", 0f), (PlayerPrefs.GetInt("VR"), PlayerPrefs.GetString("Language"), PlayerPrefs.GetString("Sound"), AudioListener.volume));

        Host.Act("press SwitchCBMode");
        Host.Act("press SwitchLanguage");
        Assert.Contains("sliders VR=0 language=0 sound=0", Host.Act("press SwitchSound"));
        Assert.Equal((1, "English", "ON", 1f), (PlayerPrefs.GetInt("VR"), PlayerPrefs.GetString("Language"), PlayerPrefs.GetString("Sound"), AudioListener.volume));
    }

    [Theory]
    [InlineData(0, "Greek", "VirtualTour")] // through Loading
    [InlineData(1, "Greek", "insertCardboardGR")]
    [InlineData(1, "", "insertCardboardEN")]
    public void StartTourOpensTheScreenForTheVrModeAndLanguage(int vr, string language, string scene)
    {
        PlayerPrefs.SetInt("VR", vr);
        // An empty language leads to the English screen, as the last row expects.
        PlayerPrefs.SetString("Language", language);
        Open("selectState");

        Assert.StartsWith(scene + " ", Host.Act("press StartVirtualTour"));
    }

    [Fact]
    public void StartTourMenuShowsGreekOpensSelectSceneAndEscapes()
    {
        PlayerPrefs.SetString("Language", "Greek");

        Assert.Contains("background GR", Open("selectState"));
        Assert.StartsWith("SelectScene ", Host.Act("press StartSelectScene"));
        Open("selectState");
        Assert.StartsWith("MainMenu ", Host.Act("key Escape"));
    }

    [Fact]
    public void InsertCardboardShowsGreekThenOpensTheTourAfterTheWait()
    {
        PlayerPrefs.SetString("Language", "Greek");

        Assert.Contains("background GR", Open("insertCardboardGR"));
        // 2.9 seconds run 47 frames, or 2.9375 seconds, short of WaitTime 3. Another 0.2 seconds
        // adds 4 frames and passes it.
        Assert.StartsWith("insertCardboardGR ", Host.Act("wait 2.9"));
        Assert.StartsWith("VirtualTour ", Host.Act("wait 0.2"));
    }

    [Fact]
    public void InsertCardboardOpensNothingForAnotherLanguage()
    {
        PlayerPrefs.SetString("Language", "French");
        Open("insertCardboardEN");

        // French is neither language, so even ten seconds open nothing.
        Assert.StartsWith("insertCardboardEN ", Host.Act("wait 10"));
    }

    [Fact]
    public void TourOpensOnHeptapyrgionWithTheStoredVrModeLabelHiddenAndReticleSmallest()
    {
        PlayerPrefs.SetInt("VR", 1);
        Cardboard.deviceOrientation = Quaternion.Euler(0, 45, 0);

        Open("VirtualTour");

        Assert.Equal(Heptapyrgion, RenderSettings.skybox.name);
        Assert.True(Find<Cardboard>().VRModeEnabled);
        Assert.False(Label().enabled);
        // Integer division: 1920 / 90 gives 21.
        Assert.Equal(Screen.width / 90, Reticle());
    }

    [Fact]
    public void TourOpensOnThePresetAndResetsItToHeptapyrgion()
    {
        ApplicationModel.startMaterialToLoad = new Material { name = "13. Rotunda" };

        Open("VirtualTour");

        Assert.Equal("13. Rotunda", RenderSettings.skybox.name);
        // Only the Rotunda's forward, back and info controls are active.
        Assert.Equal(new[] { "Rotunda_TO_HagiaSophia", "Rotunda_TO_AgiosPanteleimon", "RotundaInfo" }.OrderBy(n => n), Hotspots().OrderBy(n => n));
        // The preset is used once and then set back to the first panorama.
        Assert.Equal(Heptapyrgion, ApplicationModel.startMaterialToLoad.name);
    }

    [Fact]
    public void HeldGazeWalksEveryPanoramaToTheEndAndBackShowingOnlyItsControls()
    {
        // Each 2.125-second wait is 34 frames, past the two-second gaze delay. The gaze on the
        // forward control at z 10 therefore fires once and moves one panorama on.
        Open("VirtualTour");
        int vibrations = Handheld.vibrations;
        var forward = new[] { RenderSettings.skybox.name }.ToList();
        for (int i = 0; i < 18; i++)
        {
            // The first panorama has no back control, so it shows 2 hotspots and the others show
            // 3.
            Assert.Equal(i == 0 ? 2 : 3, Hotspots().Length);
            Host.Act("wait 2.125");
            forward.Add(RenderSettings.skybox.name);
        }
        // 19 distinct names in ordinal order means the Panoramas in their own order, ending on the
        // last one.
        Assert.Equal(19, forward.Distinct().Count());
        Assert.Equal(forward.OrderBy(n => n, System.StringComparer.Ordinal), forward);
        Assert.Equal(LastPanorama, forward[18]);
        Assert.Contains("backButton", Hotspots());

        // Yaw 180 faces the back controls at z -10.
        Host.Act("look 180 0");
        var back = new[] { LastPanorama }.ToList();
        for (int i = 0; i < 18; i++)
        {
            Host.Act("wait 2.125");
            back.Add(RenderSettings.skybox.name);
            Assert.Null(GameObject.Find("nadirFinal"));
            // Back on the first panorama, only 2 remain.
            Assert.Equal(i == 17 ? 2 : 3, Hotspots().Length);
        }
        Assert.Equal(Enumerable.Reverse(forward), back);
        // One vibration per move: 18 moves each way.
        Assert.Equal(36, Handheld.vibrations - vibrations);
    }

    [Fact]
    public void UnknownSkyShowsNoControls()
    {
        Open("VirtualTour");
        RenderSettings.skybox = new Material { name = "unknown" };

        // 0.1 seconds is 1.6 steps, so 2 frames run, after which an unknown sky leaves no control
        // active.
        Host.Act("wait 0.1");

        Assert.Empty(Hotspots());
    }

    [Fact]
    public void GazeShowsTheNameInTheLanguageGrowsTheReticleAndInfoNeverFires()
    {
        PlayerPrefs.SetString("Language", "Greek");
        Open("VirtualTour");

        Host.Act("wait 1");
        // After 1 second of the 2-second delay, the label shows the Greek name and the reticle is
        // halfway, at 26.5.
        Assert.Equal(Find<PanoramasManager>().Heptapyrgion_TO_TheWalls.GetComponent<ObjectTrigger>().nameGR, Label().text);
        Assert.Equal(21 + (32 - 21) * 0.5f, Reticle());

        int vibrations = Handheld.vibrations;
        // Yaw 90 turns onto the info hotspot. Three seconds pass the delay, yet the sky stays,
        // nothing vibrates and the reticle is back at 21.
        Host.Act("look 90 0");
        Host.Act("wait 3");
        Assert.Equal(Find<PanoramasManager>().HeptapyrgionInfo.GetComponent<ObjectTrigger>().nameGR, Label().text);
        Assert.Equal((Heptapyrgion, 0, 21f), (RenderSettings.skybox.name, Handheld.vibrations - vibrations, Reticle()));

        // Yaw 45 is far outside the hotspots' reach of about 11.5 degrees, so nothing is gazed at
        // and the label hides.
        Host.Act("look 45 0");
        Assert.False(Label().enabled);
    }

    [Fact]
    public void CircularProgressFillsInsteadOfGrowingTheReticle()
    {
        Host.Open("VirtualTour");
        // The private field is set before the first frame, and the next line runs the frame that
        // starts the scripts.
        typeof(MainHead).GetField("circularProgress", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Find<MainHead>(), true);
        Host.Act("wait 0");

        Host.Act("wait 1");

        // The fill is half after 1 of 2 seconds, while the hidden reticle stays at its smallest
        // size.
        Assert.Equal(0.5f, GameObject.Find("circularProgress").GetComponent<Image>().fillAmount);
        Assert.False(GameObject.Find("reticle").GetComponent<RawImage>().enabled);
        Assert.Equal(21f, Reticle());
    }

    [Theory]
    [InlineData("look 90 0")] // another hotspot
    [InlineData("look 45 0")] // nothing
    public void LookingAwayRestartsTheGazeTiming(string away)
    {
        Open("VirtualTour");
        // 1.5 seconds, then away and back, then 1.5 more make 3 seconds in all. They are never 2
        // seconds in one stretch, so nothing fires.
        Host.Act("wait 1.5");

        Host.Act(away);
        Host.Act("look 0 0");
        Host.Act("wait 1.5");

        Assert.Equal(Heptapyrgion, RenderSettings.skybox.name);
    }

    [Fact]
    public void HeldGazeFiresAgainAfterAnotherDelay()
    {
        Host.Open("VirtualTour");
        var manager = Find<PanoramasManager>();
        // The forward control now leads to the sky already shown, so firing keeps the view on it
        // and the gaze stays held.
        manager.Heptapyrgion_TO_TheWalls.GetComponent<ObjectTrigger>().panoToRender = manager.heptapyrgion;
        Host.Act("wait 0");
        int vibrations = Handheld.vibrations;

        // 68 frames are 4.25 seconds, two full 2-second delays, hence 2 vibrations.
        Host.Act("wait 4.25");

        Assert.Equal(2, Handheld.vibrations - vibrations);
    }

    [Theory]
    [InlineData(1, "thankyouVR")]
    [InlineData(0, "thankyouPlain")]
    public void BackButtonEndsTheTourOnTheNadirThatFollowsTheHead(int vr, string scene)
    {
        PlayerPrefs.SetInt("VR", vr);
        PlayerPrefs.SetString("Language", "Greek");
        // Starts on the last panorama, where the back button shows.
        ApplicationModel.startMaterialToLoad = new Material { name = LastPanorama };
        Open("VirtualTour");

        Host.Act("look 70 0");
        // The expected yaw is 250, the head's 70 plus 180, checked to two decimals.
        Assert.Equal(250, GameObject.Find("nadirFinal").transform.eulerAngles.y, 2);

        // Pitch 90 looks straight down at the back button at y -10, and 2.2 seconds pass the
        // delay.
        Host.Act("look 0 90");
        var status = Host.Act("wait 2.2");
        Assert.StartsWith(scene + " ", status);
        Assert.Contains("background GR", status);
        // loadHome is a public method of ObjectTrigger on the thank-you scene's homeButton.
        Assert.StartsWith("MainMenu ", Host.Act("press loadHome"));
    }

    [Fact]
    public void EscapeLeavesTheTour()
    {
        Open("VirtualTour");

        Assert.StartsWith("MainMenu ", Host.Act("key Escape"));
    }

    [Fact]
    public void DragTurnsTheViewAndTargetThenRecentersAndTracksOnRelease()
    {
        Open("VirtualTour");
        Host.Act("look 30 0");
        var head = Find<CardboardHead>();
        var target = GameObject.FindGameObjectWithTag("rotationTarget").transform;

        Host.Act("touch began 1000 200");
        // The drag covers 960 of 1920 pixels across and 540 of 1080 vertically. From yaw 30, the
        // view and the target both end at pitch 45, yaw 120.
        Host.Act("touch moved 40 740"); // half the width left, half the height up
        // Tracking is off while the finger drags.
        Assert.False(head.trackRotation);
        Facing(45, 120, head.transform);
        Facing(45, 120, target);

        Host.Act("touch ended 40 740");
        // After the release, tracking resumes and the view keeps the dragged direction while the
        // phone is unchanged.
        Host.Act("wait 0.1");
        Assert.True(head.trackRotation);
        Facing(45, 120, head.transform);
    }

    [Fact]
    public void PlainModeWithTouchRotationStopsTrackingAndDragsTurnTheView()
    {
        PlayerPrefs.SetInt("VR", 0);
        PlayerPrefs.SetInt("HandRotation", 1);
        Open("VirtualTour");
        var head = Find<CardboardHead>();

        Host.Act("look 60 0");
        // In plain mode with touch rotation, the phone's turn is ignored: tracking is off and the
        // view stays forward.
        Assert.False(head.trackRotation);
        Facing(0, 0, head.transform);

        Host.Act("touch began 1000 500");
        Host.Act("touch moved 40 500");
        Host.Act("wait 0.1");
        // A 960-pixel drag to the left at the same height turns the view to yaw -90.
        Facing(0, -90, head.transform);
    }
}
