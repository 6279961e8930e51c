/*
 * Runs a linear tour of skybox panoramas. Start picks the first skybox, and every frame Update
 * hides all navigation and info objects, then shows only the ones that belong to the current
 * skybox. It finds the current panorama by matching the skybox material's name. The only state
 * read each frame is RenderSettings.skybox, so if anything else changes that material, the
 * matching buttons and panel appear on the next Update. ApplicationModel.startMaterialToLoad is a
 * static value shared with other code that lets the scene open on a chosen panorama.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class PanoramasManager : MonoBehaviour {


    /// <summary>
    /// Skybox materials assigned in the Inspector. Of these, only heptapyrgion is read here, as the
    /// default and reset start panorama. Update matches panoramas by material name, not by these
    /// fields.
    /// </summary>
    public Material heptapyrgion;
    public Material thewalls;
    public Material vlatadon;
    public Material saintapostles;
    public Material aghiaekaterini;
    public Material profitisilias;
    public Material byzantinebaths;
    public Material agiosnikolaosorfanos;
    public Material agiosdimitrios;
    public Material catacomb;
    public Material panayiachalkeon;
    public Material acheropoiitos;
    public Material agiospanteleimon;
    public Material rotunda;
    public Material hagiasophia;
    public Material osiosdavid;
    public Material metamorfosis;
    public Material whitetower;
    public Material whitetowerinside;

    /// <summary>
    /// Forward links, one per step from each panorama to the next. The last panorama, White Tower
    /// inside, has no forward link.
    /// </summary>
    public GameObject Heptapyrgion_TO_TheWalls;
    public GameObject TheWalls_TO_Vlatadon;
    public GameObject Vlatadon_TO_SaintApostles;
    public GameObject SaintApostles_TO_AghiaEkaterini;
    public GameObject AghiaEkaterini_TO_ProfitisElias;
    public GameObject ProfotisElias_TO_ByzantineBaths;
    public GameObject ByzantineBaths_TO_AgiosNikolaosOrfanos;
    public GameObject AgiosNikolaosOrfanos_TO_AgiosDimitrios;
    public GameObject AgiosDimitrios_TO_Catacomb;
    public GameObject Catacomb_TO_PanayiaChalkeon;
    public GameObject PanagiaChalkeon_TO_PanayiaAcheropoiitos;
    public GameObject PanagiaAcheropoiitos_TO_AgiosPanteleimon;
    public GameObject AgiosPanteleimon_TO_Rotunda;
    public GameObject Rotunda_TO_HagiaSophia;
    public GameObject HagiaSophia_TO_OsiosDavid;
    public GameObject OsiosDavid_TO_Metamorfosis;
    public GameObject Metamorfosis_TO_WhiteTower;
    public GameObject WhiteTower_TO_WhiteTowerInside;

    /// <summary>
    /// Backward links, one per step to the previous panorama. The first panorama, Heptapyrgion, has
    /// none, so the tour can't wrap around at either end.
    /// </summary>
    public GameObject TheWalls_TO_Heptapyrgion;
    public GameObject Vlatadons_TO_TheWalls;
    public GameObject SaintApostles_TO_Vlatadon;
    public GameObject AghiaEkaterini_TO_SaintApostles;
    public GameObject ProfitisEleias_TO_AghiaEkaterini;
    public GameObject ByzantineBaths_TO_ProfitisElias;
    public GameObject AgiosNikolaosOrfanos_TO_ByzantineBaths;
    public GameObject AgiosDimitrios_TO_AgiosNikolaosOrfanos;
    public GameObject Catacomb_TO_AgiosDimitrios;
    public GameObject PanayiaChalkeon_TO_Catacomb;
    public GameObject PanayiaAcheropoiitos_TO_PanagiaChalkeon;
    public GameObject AgiosPanteleimon_TO_PanagiaAcheropoiitos;
    public GameObject Rotunda_TO_AgiosPanteleimon;
    public GameObject HagiaSophia_TO_Rotunda;
    public GameObject OsiosDavid_TO_HagiaSophia;
    public GameObject Metamorfosis_TO_OsiosDavid;
    public GameObject WhiteTower_TO_Metamorfosis;
    public GameObject  WhiteTowerInside_TO_WhiteTower;

    /// <summary>
    /// Info objects, one per panorama. Exactly one of them is shown in each frame where the skybox
    /// name matches.
    /// </summary>
    public GameObject HeptapyrgionInfo;
    public GameObject TheWallsInfo;
    public GameObject VlatadonInfo;
    public GameObject SaintApostlesInfo;
    public GameObject AghiaEkateriniInfo;
    public GameObject ByzantineBathsInfo;
    public GameObject AgiosNikolaosOrfanosInfo;
    public GameObject AgiosDimitriosInfo;
    public GameObject CatacombInfo;
    public GameObject PanayiaChalkeonInfo;
    public GameObject PanayiaAcheropoiitosInfo;
    public GameObject AgiosPanteleimonInfo;
    public GameObject RotundaInfo;
    public GameObject HagiaSophiaInfo;
    public GameObject OsiosDavidInfo;
    public GameObject MetamorfosisInfo;
    public GameObject WhiteTowerInfo;
    public GameObject WhiteTowerInsideInfo;

    /// <summary>
    /// Declared apart from the other info objects, but toggled exactly like them in Update and
    /// disableEverything.
    /// </summary>
    public GameObject ProfitisEliasInfo;

    /// <summary>
    /// Shown only at the final panorama, together with its single backward link.
    /// </summary>
    public GameObject nadirFinal;


	void Start () {

        // A Unity object tests false when it is null or destroyed, so a missing handoff falls
        // through to the default panorama.
        if (ApplicationModel.startMaterialToLoad)
        {
            RenderSettings.skybox = ApplicationModel.startMaterialToLoad;
            // After the handoff is used, it is reset to the first panorama. A later Start with no
            // new value set therefore opens at Heptapyrgion, not at the last requested panorama.
            ApplicationModel.startMaterialToLoad = heptapyrgion;
        }
        else
        {
            RenderSettings.skybox = heptapyrgion;
        }
    }

    /// <summary>
    /// Hides everything first and then enables the current panorama's set. Both steps run in the
    /// same frame, so nothing flickers. If the order were reversed, every object would end up
    /// hidden.
    /// </summary>
    void Update () {

        disableEverything();

        // Logs the active skybox name on every frame. This makes it easy to check names against
        // the strings below when matching fails.
        Debug.Log(RenderSettings.skybox.name);

        // Matching uses exact material names, including the number prefix and any doubled spaces,
        // as in the entries for 08, 10 and 11. Renaming a material asset without changing its
        // string here leaves that panorama with no buttons. For example, the skybox "02. The
        // Walls" enables exactly three objects: the forward link, the backward link and the info
        // panel.
        if (RenderSettings.skybox.name == "01. Heptapyrgion - Genti Kule")
        {
            // As the first panorama, Heptapyrgion gets only a forward link and its info panel.
            Heptapyrgion_TO_TheWalls.SetActive(true);
            HeptapyrgionInfo.SetActive(true);
        }
        else if (RenderSettings.skybox.name == "02. The Walls")
        {
            TheWalls_TO_Vlatadon.SetActive(true);
            TheWalls_TO_Heptapyrgion.SetActive(true);
            TheWallsInfo.SetActive(true);
        }
        else if (RenderSettings.skybox.name == "03. Vlatadon Monastery")
        {
            Vlatadon_TO_SaintApostles.SetActive(true);
            Vlatadons_TO_TheWalls.SetActive(true);
            VlatadonInfo.SetActive(true);
        }
        else if (RenderSettings.skybox.name == "04. Saint Apostles Church")
        {
            SaintApostles_TO_AghiaEkaterini.SetActive(true);
            SaintApostles_TO_Vlatadon.SetActive(true);
            SaintApostlesInfo.SetActive(true);
        }
        else if (RenderSettings.skybox.name == "05. Aghia Ekaterini Church")
        {
            AghiaEkaterini_TO_ProfitisElias.SetActive(true);
            AghiaEkaterini_TO_SaintApostles.SetActive(true);
            AghiaEkateriniInfo.SetActive(true);
        }
        else if (RenderSettings.skybox.name == "06. Profitis Elias Church")
        {
            // The object names here differ in spelling (Profotis, Eleias), but they are the
            // forward and backward fields for the sixth panorama.
            ProfotisElias_TO_ByzantineBaths.SetActive(true);
            ProfitisEleias_TO_AghiaEkaterini.SetActive(true);
            ProfitisEliasInfo.SetActive(true);
        }
        else if (RenderSettings.skybox.name == "07. Byzantine Baths")
        {
            ByzantineBaths_TO_AgiosNikolaosOrfanos.SetActive(true);
            ByzantineBaths_TO_ProfitisElias.SetActive(true);
            ByzantineBathsInfo.SetActive(true);
        }
        else if (RenderSettings.skybox.name == "08. Agios Nikolaos Orfanos  Church")
        {
            AgiosNikolaosOrfanos_TO_AgiosDimitrios.SetActive(true);
            AgiosNikolaosOrfanos_TO_ByzantineBaths.SetActive(true);
            AgiosNikolaosOrfanosInfo.SetActive(true);
        }
        else if (RenderSettings.skybox.name == "09. Agios Dimitrios Church")
        {
            AgiosDimitrios_TO_Catacomb.SetActive(true);
            AgiosDimitrios_TO_AgiosNikolaosOrfanos.SetActive(true);
            AgiosDimitriosInfo.SetActive(true);
        }
        else if (RenderSettings.skybox.name == "09b. Catacomb of Agios Dimitrios")
        {
            // The catacomb has its own "09b" name and sits in the chain between Agios Dimitrios
            // and Panayia Chalkeon.
            Catacomb_TO_PanayiaChalkeon.SetActive(true);
            Catacomb_TO_AgiosDimitrios.SetActive(true);
            CatacombInfo.SetActive(true);
        }
        else if (RenderSettings.skybox.name == "10. Panayia Chalkeon  Church")
        {
            PanagiaChalkeon_TO_PanayiaAcheropoiitos.SetActive(true);
            PanayiaChalkeon_TO_Catacomb.SetActive(true);
            PanayiaChalkeonInfo.SetActive(true);
        }
        else if (RenderSettings.skybox.name == "11. Panayia Acheropoiitos  Church")
        {
            PanagiaAcheropoiitos_TO_AgiosPanteleimon.SetActive(true);
            PanayiaAcheropoiitos_TO_PanagiaChalkeon.SetActive(true);
            PanayiaAcheropoiitosInfo.SetActive(true);
        }
        else if (RenderSettings.skybox.name == "12. Agios Panteleimon Church")
        {
            AgiosPanteleimon_TO_Rotunda.SetActive(true);
            AgiosPanteleimon_TO_PanagiaAcheropoiitos.SetActive(true);
            AgiosPanteleimonInfo.SetActive(true);
        }
        else if (RenderSettings.skybox.name == "13. Rotunda")
        {
            Rotunda_TO_HagiaSophia.SetActive(true);
            Rotunda_TO_AgiosPanteleimon.SetActive(true);
            RotundaInfo.SetActive(true);
        }
        else if (RenderSettings.skybox.name == "14. Hagia Sophia Church")
        {
            HagiaSophia_TO_OsiosDavid.SetActive(true);
            HagiaSophia_TO_Rotunda.SetActive(true);
            HagiaSophiaInfo.SetActive(true);
        }
        else if (RenderSettings.skybox.name == "15. Osios David Church")
        {
            OsiosDavid_TO_Metamorfosis.SetActive(true);
            OsiosDavid_TO_HagiaSophia.SetActive(true);
            OsiosDavidInfo.SetActive(true);
        }
        else if (RenderSettings.skybox.name == "16. Metamorfosis Sotiros Church")
        {
            Metamorfosis_TO_WhiteTower.SetActive(true);
            Metamorfosis_TO_OsiosDavid.SetActive(true);
            MetamorfosisInfo.SetActive(true);
        }
        else if (RenderSettings.skybox.name == "17. White Tower")
        {
            // White Tower leads forward into the interior panorama "17b", which is a separate
            // skybox in the same chain.
            WhiteTower_TO_WhiteTowerInside.SetActive(true);
            WhiteTower_TO_Metamorfosis.SetActive(true);
            WhiteTowerInfo.SetActive(true);
        }
        else if (RenderSettings.skybox.name == "17b. White Tower (inside)")
        {
            // The final panorama shows only the way back, its info panel and nadirFinal.
            WhiteTowerInside_TO_WhiteTower.SetActive(true);
            WhiteTowerInsideInfo.SetActive(true);
            nadirFinal.SetActive(true);
        }
        else
        {
            // An unmatched name leaves every object hidden from disableEverything, so the player
            // sees the panorama with no buttons.
            Debug.Log("NO MATERIAL");
        }
    }

    /// <summary>
    /// Turns off all 56 referenced objects: 18 forward links, 18 backward links, 19 info panels and
    /// nadirFinal. Each field must be assigned in the Inspector. If one is missing, SetActive
    /// throws, the rest of this method and the enabling in Update are skipped for that frame, and
    /// objects already switched off stay off. A new link or panel must be added here as well as in
    /// Update, or it will stay visible on every panorama once enabled.
    /// </summary>
    void disableEverything()
    {
        Heptapyrgion_TO_TheWalls.SetActive(false);
        TheWalls_TO_Vlatadon.SetActive(false);
        Vlatadon_TO_SaintApostles.SetActive(false);
        SaintApostles_TO_AghiaEkaterini.SetActive(false);
        AghiaEkaterini_TO_ProfitisElias.SetActive(false);
        ProfotisElias_TO_ByzantineBaths.SetActive(false);
        ByzantineBaths_TO_AgiosNikolaosOrfanos.SetActive(false);
        AgiosNikolaosOrfanos_TO_AgiosDimitrios.SetActive(false);
        AgiosDimitrios_TO_Catacomb.SetActive(false);
        Catacomb_TO_PanayiaChalkeon.SetActive(false);
        PanagiaChalkeon_TO_PanayiaAcheropoiitos.SetActive(false);
        PanagiaAcheropoiitos_TO_AgiosPanteleimon.SetActive(false);
        AgiosPanteleimon_TO_Rotunda.SetActive(false);
        Rotunda_TO_HagiaSophia.SetActive(false);
        HagiaSophia_TO_OsiosDavid.SetActive(false);
        OsiosDavid_TO_Metamorfosis.SetActive(false);
        Metamorfosis_TO_WhiteTower.SetActive(false);
        WhiteTower_TO_WhiteTowerInside.SetActive(false);
        TheWalls_TO_Heptapyrgion.SetActive(false);
        Vlatadons_TO_TheWalls.SetActive(false);
        SaintApostles_TO_Vlatadon.SetActive(false);
        AghiaEkaterini_TO_SaintApostles.SetActive(false);
        ProfitisEleias_TO_AghiaEkaterini.SetActive(false);
        ByzantineBaths_TO_ProfitisElias.SetActive(false);
        AgiosNikolaosOrfanos_TO_ByzantineBaths.SetActive(false);
        AgiosDimitrios_TO_AgiosNikolaosOrfanos.SetActive(false);
        Catacomb_TO_AgiosDimitrios.SetActive(false);
        PanayiaChalkeon_TO_Catacomb.SetActive(false);
        PanayiaAcheropoiitos_TO_PanagiaChalkeon.SetActive(false);
        AgiosPanteleimon_TO_PanagiaAcheropoiitos.SetActive(false);
        Rotunda_TO_AgiosPanteleimon.SetActive(false);
        HagiaSophia_TO_Rotunda.SetActive(false);
        OsiosDavid_TO_HagiaSophia.SetActive(false);
        Metamorfosis_TO_OsiosDavid.SetActive(false);
        WhiteTower_TO_Metamorfosis.SetActive(false);
        WhiteTowerInside_TO_WhiteTower.SetActive(false);
        // Info panels are switched off after all navigation links. The order doesn't matter,
        // because Update enables the needed ones only after this method returns.
        HeptapyrgionInfo.SetActive(false);
        TheWallsInfo.SetActive(false);
        VlatadonInfo.SetActive(false);
        SaintApostlesInfo.SetActive(false);
        AghiaEkateriniInfo.SetActive(false);
        ProfitisEliasInfo.SetActive(false);
        ByzantineBathsInfo.SetActive(false);
        AgiosNikolaosOrfanosInfo.SetActive(false);
        AgiosDimitriosInfo.SetActive(false);
        CatacombInfo.SetActive(false);
        PanayiaChalkeonInfo.SetActive(false);
        PanayiaAcheropoiitosInfo.SetActive(false);
        AgiosPanteleimonInfo.SetActive(false);
        RotundaInfo.SetActive(false);
        HagiaSophiaInfo.SetActive(false);
        OsiosDavidInfo.SetActive(false);
        MetamorfosisInfo.SetActive(false);
        WhiteTowerInfo.SetActive(false);
        WhiteTowerInsideInfo.SetActive(false);
        // nadirFinal is included so that leaving the last panorama hides it again.
        nadirFinal.SetActive(false);
    }

}
