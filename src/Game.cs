/*
 * Central game object that the pages reach through the static instance. Start loads twelve
 * instrument sounds and twelve note lists from an XML resource, builds the data for the 12-pad
 * grid, sets up Futile and shows the start page. Pages then use it to switch pages with GoToPage
 * and to read or write per-level hearts and scores in Prefs under keys such as "level_N_hearts".
 * Stored hearts of -1 mean a level is locked, and clearing a level unlocks the next one.
 * SelectLevel, LevelLost and LevelCleared flush Prefs before they switch pages.
 */
using System;
using System.Xml;
using UnityEngine;

[System.Serializable]
public class Game : MonoBehaviour {
    [System.NonSerialized]
    public static Game instance;
    public int score;
    public int bestScore;
    public int currentLevel;

    protected PageType pageType;
    protected Page page;
    protected FStage stage;

    public PadData[] pads;
    public Song[] songs;
    public string[] sounds;

    /// <summary>
    /// Indexes songs by currentLevel, so currentLevel must stay within 0..11 and LoadXml must
    /// already have run.
    /// </summary>
    public Song currentSong { get { return songs[currentLevel]; } }

    /// <summary>
    /// The constructor only sizes the arrays, and Start fills them, so pads, songs and sounds hold
    /// nulls until then.
    /// </summary>
    public Game () {
        pageType = PageType.None;
        pads = new PadData[12];
        songs = new Song[12];
        sounds = new string[12];
    }

    public void Start () {
        Ads.OnStart();
        // instance is set before any page or Pad is built, because their constructors and Start
        // methods read Game.instance.
        instance = this;
        // Load Song
        LoadXml();

        // Init pads
        pads[0] = new PadData(0, KeyCode.Alpha1, "a", new Vector2(-150f,  260f));
        pads[1] = new PadData(1, KeyCode.Alpha2, "a", new Vector2(   0f,  260f));
        pads[2] = new PadData(2, KeyCode.Alpha3, "a", new Vector2( 150f,  260f));
        pads[3] = new PadData(3, KeyCode.Q,      "b", new Vector2(-150f,  100f));
        pads[4] = new PadData(4, KeyCode.W,      "b", new Vector2(   0f,  100f));
        pads[5] = new PadData(5, KeyCode.E,      "b", new Vector2( 150f,  100f));
        pads[6] = new PadData(6, KeyCode.A,      "c", new Vector2(-150f,  -60f));
        pads[7] = new PadData(7, KeyCode.S,      "c", new Vector2(   0f,  -60f));
        pads[8] = new PadData(8, KeyCode.D,      "c", new Vector2( 150f,  -60f));
        pads[9] = new PadData(9, KeyCode.Z,      "d", new Vector2(-150f, -220f));
        pads[10] =new PadData(10,KeyCode.X,      "d", new Vector2(   0f, -220f));
        pads[11] =new PadData(11,KeyCode.C,      "d", new Vector2( 150f, -220f));


        FutileParams fp = new FutileParams (false, false, true, false);

        fp.AddResolutionLevel(800.0f, 1f, 1f, string.Empty);
        // An origin of (0.5, 0.5) puts the stage origin at the screen centre, which is why the pad
        // positions are symmetric around zero.
        fp.origin = new Vector2(0.5f, 0.5f);

        Futile.instance.Init(fp);
        Futile.atlasManager.LoadAtlas("Atlases/Main");
        Futile.atlasManager.LoadFont("myriad", "myriad", "Atlases/myriad", 0, 0);

        stage = Futile.stage;

        // The page is shown last, so the atlases, the font and the pad data are ready when its
        // Start runs.
        GoToPage(PageType.StartPage);
    }

    public void LoadXml () {
    	// The resource must hold at least twelve instrument nodes and twelve noteList nodes. A
    	// missing node comes back as null and fails on the element lookup.
    	TextAsset song_file = Resources.Load("drumpad") as TextAsset;
    	XmlDocument doc = new XmlDocument();
        doc.LoadXml(song_file.text);

        // sounds
        XmlNodeList soundFiles = doc.SelectNodes("//song/instruments/instrument");
        XmlNodeList notesLists = doc.SelectNodes("//song/noteLists/noteList");

        for (int i = 0; i < 12 ; i++) {
            XmlNode instrument = soundFiles[i];
            sounds[i] = instrument["filename"].InnerText;
        }

        // Notes
        for (int j = 0; j < 12; j++) {
            songs[j] = new Song();
            foreach (XmlNode note in notesLists[j]) {
                Note n = new Note();
                // Both values must parse as integers. The instrument is used by InGamePage as a
                // pad index from 0 to 11.
                n.position = int.Parse(note["position"].InnerText);
                n.instrument = int.Parse(note["instrument"].InnerText);
                // songs[j] was made above; the constructor only sizes the array.
                songs[j].notes.Add(n);
            }
        }
    }

    /// <summary>
    /// A request for the page already shown is ignored. Otherwise the old page is removed and the
    /// new one is created by reflection from the enum name, so each PageType value must name a Page
    /// subclass with a parameterless constructor; for example, PageType.LevelPage becomes new
    /// LevelPage(). Start runs after AddChild, so the page is already on the stage.
    /// </summary>
    public void GoToPage (PageType pt) {
        if (pageType == pt) return;
        pageType = pt;
        if (page != null) stage.RemoveChild(page);
        page = (Page)Activator.CreateInstance(Type.GetType(pageType.ToString()));
        stage.AddChild(page);
        page.Start();
    }

    public int GetLevelHearts(int levelIndex) {
        string prefsKey = "level_" + levelIndex + "_hearts";
        int hearts = Prefs.Get(prefsKey, -1);
        // A missing key reads as -1, which means locked. Level 0 is turned into 0 so it can always
        // be played.
        if (hearts == -1 && levelIndex == 0) hearts = 0;
        return hearts;
    }

    public void SetLevelHearts(int levelIndex, int hearts) {
        string prefsKey = "level_" + levelIndex + "_hearts";
        Prefs.Set(prefsKey, hearts);
    }

    public int LevelHearts {
        get {
            return this.GetLevelHearts(currentLevel);
        }
        set {
            this.SetLevelHearts(currentLevel, value);
        }
    }

    public int GetLevelScore (int levelIndex) {
        string prefsKey = "level_" + levelIndex + "_score";
        return Prefs.Get(prefsKey, 0);
    }

    public int LevelScore {
        get { 
            return this.GetLevelScore(currentLevel);
        }
        set {
            string prefsKey = "level_" + currentLevel + "_score";
            Prefs.Set (prefsKey, value); 
        }
    }

    /// <summary>
    /// Sums the stored scores of all twelve levels. The level page shows this total.
    /// </summary>
    public int Score {
        get {
            int score = 0;
            for (int i = 0; i < 12 ; i++) score += GetLevelScore (i);
            return score;
        }
    }

    public void SelectLevel (int levelindex) {
        currentLevel = levelindex;
        // The chosen level's stored score is reset before play, so a level left mid-game keeps 0.
        LevelScore = 0;
        GoToPage(PageType.InGamePage);
        Prefs.Flush();
    }

    public void LevelLost() {
        Ads.OnLose();
        // A lost level stays unlocked, but its hearts and its score drop to 0.
        LevelHearts = 0;
        LevelScore = 0;
        Prefs.Flush();
        instance.GoToPage(PageType.LevelPage);
    }

    public void LevelCleared (int hearts, int score) {
        Ads.OnWin();
        LevelHearts = hearts;
        LevelScore = score;
        // Example: clearing level 3 writes 0 hearts for level 4 only if it still reads -1, so
        // earned hearts are kept. Clearing level 11 unlocks nothing.
        int nextLevel = currentLevel + 1;
        if (nextLevel <= 11) {
            int nextLevelHearts = GetLevelHearts(nextLevel);
            if (nextLevelHearts < 0) SetLevelHearts(nextLevel, 0);
        }
        Prefs.Flush();
        instance.GoToPage(PageType.LevelPage);
    }

    public void Exit () {
        Ads.OnExit();
        Application.Quit();
    }
}
