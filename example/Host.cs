// The host's part, played over the stand-ins in stubs/: builds what each scene holds, runs the
// frames and feeds the user's actions, read from standard input one a line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    /// <summary>
    /// Seconds of game time per frame. Act turns each wait into whole frames of this length, so
    /// 2.125 seconds is exactly 34 frames.
    /// </summary>
    public const float Step = 0.0625f;

    /// <summary>
    /// Sky names in the order BuildTour gives them to the Material fields of PanoramasManager: the
    /// i-th such field gets the i-th name. Their numeric prefixes also make this order the ordinal
    /// sort order, which the tests check.
    /// </summary>
    static readonly string[] Panoramas =
    {
        "01. Heptapyrgion - Genti Kule", "02. The Walls", "03. Vlatadon Monastery", "04. Saint Apostles Church",
        "05. Aghia Ekaterini Church", "06. Profitis Elias Church", "07. Byzantine Baths",
        "08. Agios Nikolaos Orfanos  Church", "09. Agios Dimitrios Church", "09b. Catacomb of Agios Dimitrios",
        "10. Panayia Chalkeon  Church", "11. Panayia Acheropoiitos  Church", "12. Agios Panteleimon Church",
        "13. Rotunda", "14. Hagia Sophia Church", "15. Osios David Church", "16. Metamorfosis Sotiros Church",
        "17. White Tower", "17b. White Tower (inside)",
    };

    /// <summary>
    /// Prints the menu's status, then one status line for each input line until standard input
    /// ends.
    /// </summary>
    static void Main()
    {
        Console.WriteLine(Start());
        string line;
        while ((line = Console.ReadLine()) != null)
            Console.WriteLine(Act(line));
    }

    /// <summary>Opens the MainMenu scene as the app starts, and shows it.</summary>
    public static string Start()
    {
        // Open runs no frame. The zero-length wait only sets off Act's catch-up loop, which runs
        // the frame in which MainMenu's scripts start.
        Open("MainMenu");
        return Act("wait 0");
    }

    /// <summary>Loads a scene; its scripts start in the next frame.</summary>
    public static void Open(string scene)
    {
        // With the invariant culture, action numbers such as 2.125 parse with a dot and Status
        // prints floats with a dot, whatever the machine's culture.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Engine.Load calls buildScene for this load and for every scene a script requests later,
        // so it has to be set before the first Load.
        Engine.buildScene = Build;
        Engine.Load(scene);
    }

    /// <summary>
    /// Runs one action line and the frames it needs, then returns the Status line. A line that does
    /// not parse returns a message and runs no frames.
    /// </summary>
    public static string Act(string line)
    {
        // Runs of spaces are skipped. An empty line leaves no words, and words[0] then throws
        // IndexOutOfRangeException, which the catch below reports.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words[0])
            {
                case "press":
                    // As a Button's onClick: a public method of a script of the scene.
                    var button = Object.FindObjectsOfType<MonoBehaviour>()
                        .Select(b => (script: b, method: b.GetType().GetMethod(words[1], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes)))
                        .FirstOrDefault(b => b.method != null);
                    // The search takes the first script, in object and then component order, among
                    // active objects whose own class declares a public parameterless instance
                    // method of that name. With none, FirstOrDefault yields a pair of nulls.
                    if (button.method == null)
                        return "no button calls " + words[1] + " here";
                    button.method.Invoke(button.script, null);
                    // One frame lets the click's effects take hold, such as a scene load requested
                    // for the end of that frame.
                    Frames(1);
                    break;
                case "key":
                    // Enum.Parse is case-sensitive here, so "key escape" gives "cannot read". The
                    // key is down for one frame and up in the next, because the frame loop clears
                    // both lists after each frame.
                    var key = Enum.Parse<KeyCode>(words[1]);
                    Input.keysDown.Add(key);
                    Frames(1);
                    Input.keysUp.Add(key);
                    Frames(1);
                    break;
                case "look":
                    // The first number is yaw about y and the second is pitch about x. So "look 90
                    // 0" faces (10, 0, 0), where the info hotspots stand, and "look 0 90" faces
                    // straight down. The head picks up the change in its next Update.
                    Cardboard.deviceOrientation = Quaternion.Euler(float.Parse(words[2]), float.Parse(words[1]), 0);
                    Frames(1);
                    break;
                case "touch":
                    // Phase names ignore case. The position is in pixels of the 1920 by 1080
                    // screen.
                    Input.touches.Add(new Touch { phase = Enum.Parse<TouchPhase>(words[1], true), position = new Vector2(float.Parse(words[2]), float.Parse(words[3])) });
                    Frames(1);
                    break;
                case "wait":
                    // Waits are rounded up to whole frames: 2.9 seconds is 46.4 steps, so 47
                    // frames or 2.9375 seconds. "wait 0" runs no frames.
                    Frames((int)Math.Ceiling(float.Parse(words[1]) / Step));
                    break;
                default:
                    return "unknown action: " + line;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            // Only parse failures and missing words are reported here. Any other exception,
            // including one wrapped by Invoke from a pressed method, leaves Act.
            return "cannot read: " + line;
        }
        // A scene loaded in the last frame starts before the user sees it.
        while (Engine.loadedAtFrame == Engine.frameCount)
            Frames(1);
        // Load stamps loadedAtFrame with the frame it ran in, so the loop above runs one more
        // frame after each load. If that frame loads yet another scene, the loop runs again.
        return Status();
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Frame(Step);
    }

    /// <summary>One line of what the user sees.</summary>
    public static string Status()
    {
        // The status starts with the scene name, and each section after it follows a " | ".
        var status = Engine.scene;
        // Only VirtualTour builds a Cardboard, so the gaze section appears in the tour alone.
        if (Object.FindObjectOfType<Cardboard>() is Cardboard viewer)
        {
            // A null skybox prints as an empty name.
            status += " | vr=" + (viewer.VRModeEnabled ? "on" : "off") + " sky=\"" + RenderSettings.skybox?.name + "\" hotspots=["
                + string.Join(", ", Object.FindObjectsOfType<ObjectTrigger>().Select(t => t.gameObject.name)) + "]";
            // Find returns active objects only. The tour builds label, reticle and
            // circularProgress, so they are found whenever a Cardboard is.
            var label = GameObject.Find("label").GetComponent<Text>();
            if (label.enabled)
                status += " label=\"" + label.text + "\"";
            var reticle = GameObject.Find("reticle").GetComponent<RawImage>();
            // The reticle's size is the x of its RectTransform's sizeDelta. The fill is printed
            // with two decimals.
            status += " reticle=" + (reticle.enabled ? reticle.GetComponent<RectTransform>().sizeDelta.x.ToString() : "hidden")
                + " fill=" + GameObject.Find("circularProgress").GetComponent<Image>().fillAmount.ToString("0.00");
        }
        if (Object.FindObjectOfType<Settings>() is Settings settings)
            status += " | sliders VR=" + settings.vrMaskSlider.GetComponent<Slider>().value + " language=" + settings.languageSlider.GetComponent<Slider>().value
                + " sound=" + settings.soundSlider.GetComponent<Slider>().value;
        // Find skips inactive objects, so this names the background now shown, GR if both are
        // active. With neither active, the section is left out.
        if (GameObject.Find("backgroundGR") || GameObject.Find("backgroundEN"))
            status += " | background " + (GameObject.Find("backgroundGR") ? "GR" : "EN");
        // Keys never written read as "" or 0.
        return status + " | Language=" + PlayerPrefs.GetString("Language") + " VR=" + PlayerPrefs.GetInt("VR") + " Sound=" + PlayerPrefs.GetString("Sound")
            + " HandRotation=" + PlayerPrefs.GetInt("HandRotation") + " volume=" + AudioListener.volume + " vibrations=" + Handheld.vibrations;
    }

    /// <summary>What each scene holds, with the inspector fields set.</summary>
    static void Build(string scene)
    {
        // Engine.Load calls this for every scene. A name not listed here, such as credits or
        // SelectScene, gets an empty scene, whose status shows only its name and the stored
        // choices.
        switch (scene)
        {
            case "MainMenu":
                var menu = Add<MainMenu>("MainMenu");
                menu.backgroundEN = new GameObject("backgroundEN");
                // Both backgrounds exist, with only EN active, and the scripts switch between
                // them.
                menu.backgroundGR = Inactive("backgroundGR");
                break;
            case "Settings":
                var settings = Add<Settings>("Settings");
                settings.vrMaskSlider = Add<Slider>("vrMaskSlider").gameObject;
                settings.languageSlider = Add<Slider>("languageSlider").gameObject;
                settings.soundSlider = Add<Slider>("soundSlider").gameObject;
                break;
            case "selectState":
                Add<StartTourMenu>("StartTourMenu").backgroundGR = Inactive("backgroundGR");
                break;
            case "Loading":
                Add<Loading>("Loading");
                break;
            case "insertCardboardEN":
            case "insertCardboardGR":
                var cardboard = Add<removeCardboardManager>("removeCardboardManager");
                cardboard.backgroundEN = new GameObject("backgroundEN");
                cardboard.backgroundGR = Inactive("backgroundGR");
                // The timer sits on the manager's object, and both target scenes are VirtualTour.
                // Either language screen therefore leads to the tour after its three-second
                // WaitTime.
                var timer = cardboard.gameObject.AddComponent<loadSceneAfterTimer>();
                timer.WaitTime = 3;
                timer.SceneToLoadEN = timer.SceneToLoadGR = "VirtualTour";
                break;
            case "thankyouVR":
            case "thankyouPlain":
                var thanks = Add<thankYouManager>("thankYouManager");
                thanks.backgroundEN = new GameObject("backgroundEN");
                thanks.backgroundGR = Inactive("backgroundGR");
                // The home button: its onClick calls ObjectTrigger.loadHome.
                Add<ObjectTrigger>("homeButton").gameObject.AddComponent<Button>();
                break;
            case "VirtualTour":
                BuildTour();
                break;
        }
    }

    /// <summary>
    /// Fills PanoramasManager through reflection by field type and position. Adding, removing or
    /// reordering its Material or GameObject fields shifts every assignment below.
    /// </summary>
    static void BuildTour()
    {
        var manager = Add<PanoramasManager>("PanoramasManager");
        var fields = typeof(PanoramasManager).GetFields();
        // The i-th Material field gets a new material named Panoramas[i], and a twentieth field
        // would throw. ToList runs the Select once, so each field gets one material and skies
        // holds those same ones.
        var skies = fields.Where(f => f.FieldType == typeof(Material)).Select((f, i) =>
        {
            var sky = new Material { name = Panoramas[i] };
            f.SetValue(manager, sky);
            return sky;
        }).ToList();
        // In their order of declaration: 18 forward controls, 18 back controls, the info panels but
        // the sixth panorama's, that one (ProfitisEliasInfo), then nadirFinal.
        var controls = fields.Where(f => f.FieldType == typeof(GameObject)).ToList();
        // The info panels come after the 36 controls. Taking 18 of them and inserting controls[54]
        // at index 5 lines info[i] up with Panoramas[i], so info[5], ProfitisEliasInfo, gets "06.
        // Profitis Elias Church".
        var info = controls.GetRange(36, 18);
        info.Insert(5, controls[54]);
        for (int i = 0; i < 18; i++)
        {
            // Forward control i stands ahead at z 10 and leads to skies[i + 1]. Back control i
            // stands behind at z -10 and leads to skies[i]; for example, controls[18] leads back
            // to Heptapyrgion.
            controls[i].SetValue(manager, Hotspot(controls[i].Name, new Vector3(0, 0, 10), skies[i + 1]));
            controls[18 + i].SetValue(manager, Hotspot(controls[18 + i].Name, new Vector3(0, 0, -10), skies[i]));
        }
        // Info hotspots stand to the right at x 10 and carry no panorama. They pass both names,
        // since Hotspot would otherwise read the name of a null panorama.
        for (int i = 0; i < 19; i++)
            info[i].SetValue(manager, Hotspot(info[i].Name, new Vector3(10, 0, 0), null, "About " + Panoramas[i], "Πληροφορίες: " + Panoramas[i], true));

        // The head is a child of the Cardboard object. MainHead's private fields are set as the
        // inspector would set them, with a two-second gaze delay.
        var viewer = new GameObject("Cardboard");
        viewer.AddComponent<Cardboard>();
        var head = new GameObject("Head");
        head.transform.parent = viewer.transform;
        head.AddComponent<CardboardHead>();
        var gaze = head.AddComponent<MainHead>();
        // Adding a UI graphic turns its object's transform into a RectTransform, whose sizeDelta
        // Status reads for the reticle.
        Serialize(gaze, "reticleImage", Add<RawImage>("reticle"));
        Serialize(gaze, "transparentBackground", Add<RawImage>("labelBackground"));
        Serialize(gaze, "objectLookText", Add<Text>("label"));
        Serialize(gaze, "circularProgressImage", Add<Image>("circularProgress"));
        Serialize(gaze, "delay", 2f);
        head.AddComponent<handRotate>();
        // Tagged so that scripts can find it with FindGameObjectWithTag.
        new GameObject("rotationTarget").tag = "rotationTarget";

        // The back button hangs under nadirFinal, so deactivating nadirFinal hides it too. Its
        // position is its own field, below the viewer at y -10, and is not offset by the parent.
        var nadir = new GameObject("nadirFinal");
        nadir.AddComponent<nadirRotate>().head = head;
        // controls[55], the last GameObject field used here, is nadirFinal.
        controls[55].SetValue(manager, nadir);
        Hotspot("backButton", new Vector3(0, -10, 0), null, "End of the tour", "Τέλος της περιήγησης").transform.parent = nadir.transform;
    }

    /// <summary>A gaze target: an ObjectTrigger with a collider, named after its panorama by default.</summary>
    static GameObject Hotspot(string name, Vector3 position, Material panorama, string nameEN = null, string nameGR = null, bool isInfo = false)
    {
        // nameEN defaults to the panorama's name, and nameGR to that name after "Προς "; with no
        // names and no panorama this throws. A radius of 2 at distance 10 catches rays within
        // about 11.5 degrees of the centre (sine 0.2).
        var trigger = Add<ObjectTrigger>(name);
        trigger.panoToRender = panorama;
        trigger.isInfo = isInfo;
        trigger.nameEN = nameEN ?? panorama.name;
        trigger.nameGR = nameGR ?? "Προς " + panorama.name;
        trigger.transform.position = position;
        trigger.gameObject.AddComponent<SphereCollider>().radius = 2;
        return trigger.gameObject;
    }

    /// <summary>
    /// The new object joins Engine.objects, so it belongs to the scene being built and is dropped
    /// at the next Load.
    /// </summary>
    static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    static GameObject Inactive(string name)
    {
        var o = new GameObject(name);
        // An inactive object is skipped by Find, FindObjectsOfType and Raycast. Its scripts
        // neither start nor update.
        o.SetActive(false);
        return o;
    }

    // A private [SerializeField] field, set as Unity's serializer does.
    static void Serialize(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
}
