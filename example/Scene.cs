/*
 * The scene the scripts expect, built as the engine would load it: the objects they find by name
 * under their parents, each with its scripts and the components those read, and the inspector fields
 * wired. Each line of the layout below is one object, its depth given by indentation:
 *   Name  Component ...  field=Object  list=A|B|C  number=12  @x,y,z  *sx,sy,sz  #Tag  -inactive
 * Every object has a SpriteRenderer and a TextMesh; one whose scripts hear the gaze has a trigger
 * BoxCollider. A field left unnamed takes the object of its own name, nearest its owner first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the hierarchy from Layout in one pass, then sets the named fields, fills the unnamed ones
/// by name, deactivates the marked objects and loads the scene, in that order.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Indentation is counted in characters, so only whether it grows or shrinks between lines
    /// matters; tokens are separated by spaces, so no name or value here may contain a space.
    /// </summary>
    const string Layout = @"
Control Control NativeReceive MovieJSON VideoMediaPlayer MovieAction LanguageChange OutputControl DefaultControl ScreenControl DataBundle DialogueManager MediaPlayerCtrl ListBoxes=MovieListBox1|MovieListBox2|MovieListBox3 SubtitleTextObject=SubtitleText DownloadText=DownText GoPanelPlayerMain=PanelPlayerMain VideoMedia=Control Videos=VideoPlaneL|VideoPlaneR|VideoCinemaL|VideoCinemaR|VideoHalfL|VideoHalfR|VideoSphereL|VideoSphereR AlertBox=Alertbox BottomCenterMenu=BottomMenu MovieEndBox=MovieEndBox CalibrationGo=Calibration ScreenRateList=ScreenRate0|ScreenRate1|ScreenRate2|ScreenRate3 MovieQualityList=LowQuality|MiddleQuality|HighQuality|HDQuality m_captionObject=CaptionButton
  ResMain
CPU
soundclick AudioSource
soundswipe AudioSource
CenterBTN CenterBTN
GvrViewerMain GvrViewer
  Head GvrHead Camera #MainCamera
    Stick BoxCollider csStickState #Stick @0,0,20
    Point BoxCollider #Cursor
ResetTarget
AllObject2
Calibration CalibrateDrift panelSensor=PanelSensor head=Head Objects=AllObject Objects2=AllObject2
  PanelSensor PanelSensor Calibration=Calibration ImageCountList=ImageCount1|ImageCount2|ImageCount3
    EventGo
    CanvasGo
    ImageDeco
    ImageCount1
    ImageCount2
    ImageCount3
    Button
    Text Text
    ButtonText Text
AllObject AllObjectAction Calibration=Calibration
  LoadingAim LoadingAim
    LoadingText
    LoadingImage
  LoadingCount LoadingCount number=LoadingNumber LoadingImage=LoadingCountImage
    LoadingNumber
    LoadingCountImage
  LookList LookList
  Logo LookAtObjective Objective=Head @3,2,10
  LockPage
    LockOutline LockOutline
    LockButton LockButton
    TextLock1
    TextLock2
    TextLock3
    TextThreeScond
  BG
  SplashBundle
  VideoPlane
    VideoPlaneL VideoCopyTexture @0,0,10 *14,7.875,1
    VideoPlaneR VideoCopyTexture @0,0,10 *14,7.875,1
  VideoCinema
    VideoCinemaL VideoCopyTexture @0,0,12
    VideoCinemaR VideoCopyTexture @0,0,12
  VideoHalf
    VideoHalfL
    VideoHalfR
  VideoSphere
    VideoSphereL
    VideoSphereR
  SubtitleText @0,-3,9
  MainPage
    TextCover
    TopFocus
    LanguageSetting EyeButton LanguageSettingTab
    MovieBundle
      MovieLeft MovieLeft
      MovieRight MovieRight
      MovieListBox1 MovieListBox ListIndex=0 MoviePlay=Play1 MovieKeepButton=Keep1 MovieLikeButton=Like1 MovieDownButton=Down1 MovieDelButton=Del1 MovieTotalTime=Time1 MovieName=Name1 MovieUploader=Uploader1
        Play1 EyeButton
        Keep1 EyeButton
        Like1 EyeButton
        Down1 EyeButton
        Del1 EyeButton
        Time1
        Name1
        Uploader1
        drmico
      MovieListBox2 MovieListBox ListIndex=1 MoviePlay=Play2 MovieKeepButton=Keep2 MovieLikeButton=Like2 MovieDownButton=Down2 MovieDelButton=Del2 MovieTotalTime=Time2 MovieName=Name2 MovieUploader=Uploader2
        Play2 EyeButton
        Keep2 EyeButton
        Like2 EyeButton
        Down2 EyeButton
        Del2 EyeButton
        Time2
        Name2
        Uploader2
        drmico
      MovieListBox3 MovieListBox ListIndex=2 MoviePlay=Play3 MovieKeepButton=Keep3 MovieLikeButton=Like3 MovieDownButton=Down3 MovieDelButton=Del3 MovieTotalTime=Time3 MovieName=Name3 MovieUploader=Uploader3
        Play3 EyeButton
        Keep3 EyeButton
        Like3 EyeButton
        Down3 EyeButton
        Del3 EyeButton
        Time3
        Name3
        Uploader3
        drmico
    MovieOutBundle
      MovieKeepButton MovieKeep
      MovieLikeButton MovieLike
      MoviePlayButton MoviePlay
      MovieDownButton MovieDown
      DummyButton DummyButton
      MovieBar MovieBar Control=Control
        MovieBarText
        Cright EyeButton
        Cleft EyeButton
        right EyeButton
        right2 EyeButton
        left EyeButton
        left2 EyeButton
    PhoneBundle
      IOS
        CameraRoll
      PhoneVideoAndroid
      TextPhoneVideo
    OnlineBundle OnlineBundle CatGoList=Catagory1|Catagory2|Catagory3|Catagory4 Left=CatLeft Right=CatRight SerieseBundle=SeriesBundle
      Catagory1 Category CategoryNum=0 divide=Divide1
        Divide1
      Catagory2 Category CategoryNum=1 divide=Divide2
        Divide2
      Catagory3 Category CategoryNum=2 divide=Divide3
        Divide3
      Catagory4 Category CategoryNum=3 divide=Divide4
        Divide4
      CatLeft EyeButton
      CatRight EyeButton
      SeriesBundle OnlineSerieseBundle SeriesBar=SeriesBar Title=SeriesTitle BackButton=SeriesBack
        SeriesBar
          SeriesTitle
          SeriesBack EyeButton
    MyBundle
    LanguageBundle LanguageBundle ID=TextID LogButton=LogButton Version=TextVersion CalibrationButton=CalibrationButton CaliMenu=CaliMenu CalibrationSetButton=CalibrationSetButton NoList=NoList Lan=LanguageButtons Login=LoginMenu
      LanguageButtons
        LanguageKR Language LanguageCode=KR
      LoginMenu
        TextID
        LogButton EyeButton
        TextLogInfo
      TextVersion
      TextVersionInfo
      CaliMenu
        CalibrationButton EyeButton
          TextCalibration
        CalibrationSetButton EyeButton
          TextSetCali
        TextCali
      TextSetting
      NoList
    PublicBundle
      PhoneVideo EyeButton PublicPhone
      Downloaded CategoryDown
      OnlineVideo MyPurchase
    DownBundle
      DownText
      DownCancel MovieDownCancle
      DownPlay MovieDownPlay
  BottomMenu
    VMenuButton VMenuButton
    TopRight TopRight LoadingCount=LoadingCount Reset=ResetButton Setting=TopSetting List=TopList mMovieJson=Control mAutoMode=AutoMode
      ResetButton EyeButton
      TopSetting EyeButton
      TopList EyeButton
      AutoMode EyeButton
  Alertbox
    Text_alert
    AlertBG
    alert_ok
      Text Alert bg=AlertBG TextGo=Text_alert ok_text=alert_ok
  DialogBox -inactive DialogBox bg=DialogBG text1=DialogText1 text2=DialogText2 text3=DialogText3 yesBG=DialogYesBG noBG=DialogNoBG yes=DialogYes no=DialogNo m_ComStickState=Stick
    DialogBG
    DialogText1
    DialogText2
    DialogText3
    DialogYesBG
    DialogNoBG
    DialogYes EyeButton
    DialogNo EyeButton
  MovieEndBox -inactive
    toList EyeButton
    toReplay EyeButton
  PanelPlayerMain PanelPlayerMain ScrollbarSeek=ScrollbarSeek textCurrent=TextCurrent textDuration=TextDuration m_caption=Caption
    ButtonVR
    DisplayBox
    ButtonX
    ButtonPlay
    ButtonStop
    ButtonShowUI
    ScrollbarSeek Scrollbar Image
    TextCurrent Text
    TextDuration Text
    EndUI
    Caption Text
  CaptionButton BoxCollider
  SettingPage SettingPage csSettingDepth SettingOutline m_close=SettingClose
    SettingClose EyeButton
      TextClose
    SettingPlayer SettingPlayer Focus=TextCover2
    SettingScreen SettingScreen
    SettingSubtitle SettingSubtitle SubtitleBundle=SubtitleBundle
    TextCover2
    CloseX CloseX
    Setting2d Setting2d
    Text012
    Text013
    PlayerBundle
      PlayerOutLine PlayerOutLine
      PlayerMenu
      Play VPlay
      Pause VPause
      Bar VBar @0,-3,8 *10,0.5,0.1
      NowBar VNowBar
      NowPoint
      BufferBar VBufferBar
      TotalTime
      NowTime
      NowName
      TargetBundle
        TargetTime
        TargetButton VTargetButton *0.2,0.6,0.02
      LowQuality SettingQuality QualityNum=0
      MiddleQuality SettingQuality QualityNum=1
      HighQuality SettingQuality QualityNum=2
      HDQuality SettingQuality QualityNum=3
      QualityFocus
      MovieQualityText
      MovieSetText
      Volume
      VolumeUp VolumeUp
      VolumeDown VolumeDown
      Brightness
      BrightUp BrightUp
      BrightDown BrightDown
      LockScreen LockScreen
    ScreenBundle
      ScreenPlane ScreenPlane
      ScreenCinema ScreenCinema
      Screen180 Screen180
      Screen360 Screen360
      ScreenNormal ScreenNormal
      ScreenLR ScreenLR
      ScreenReverseLR ScreenReverseLR
      ScreenUD ScreenUD
      ScreenReverseUD ScreenReverseUD
      ScreenRate0 ScreenRate RateNum=0
      ScreenRate1 ScreenRate RateNum=1
      ScreenRate2 ScreenRate RateNum=2
      ScreenRate3 ScreenRate csScreenRateOriginal RateNum=3
      RatioFocus
      ScaleBar ScaleBar @0,2,8 *8,0.5,0.1
      ScaleNowBar
      ScaleTarget ScaleTarget *0.3,0.3,0.02
      ScaleTargetButton
      ScaleTargetText
      ScreenScale
      ScreenModeText
      ScreenSettingText
      ScreenRatioText
      Text020
      Text021
      Text022
      Text023
      Text024
      Text025
      Text026
    SubtitleBundle SubtitleBundle TextJapan=日本語 TextKorea=한국어 TextChina=中文 TextEnglish=English BoxLanList1=BoxLan1 BoxLanList2=BoxLan2 BoxLanList3=BoxLan3 SelectButton=SelectButton SelectBox=SelectBox captionSizeFocus=CaptionSizeFocus captionSize=SubtitleScale1|SubtitleScale2|SubtitleScale3 EncodeFocus=EncodeFocus EncodeList=Encode0|Encode1|Encode2
      SubtitleOnOff SubtitleOnOff
      SubtitleBold SubtitleBold
      SubtitleScale1 SubtitleScale SubtitleNUM=1 Focus=CaptionSizeFocus
      SubtitleScale2 SubtitleScale SubtitleNUM=2 Focus=CaptionSizeFocus
      SubtitleScale3 SubtitleScale SubtitleNUM=3 Focus=CaptionSizeFocus
      CaptionSizeFocus
      ExampleBundle
        SubtitleExample
      SelectButton EyeButton
        text
      SelectBox
        BoxLan1 EyeButton
          text
        BoxLan2 EyeButton
          text
        BoxLan3 EyeButton
          text
      EncodeFocus
      Encode0 EyeButton
      Encode1 EyeButton
      Encode2 EyeButton
      captionSetText
      CaptionSize
      Text028
";

    /// <summary>Builds and loads the scene: every object exists before the first Awake.</summary>
    public static void Build()
    {
        Engine.Reset();
        Engine.BeginScene();
        var scripts = typeof(MovieJSON).Assembly;
        // Component types are looked up by simple name across the assemblies of MovieJSON,
        // GameObject, MediaPlayerCtrl and GvrViewer. Where two share a name, the first in that
        // order is kept, so a script type wins over an engine type of the same name; a token
        // naming no known type throws KeyNotFoundException.
        var types = new[] { scripts, typeof(GameObject).Assembly, typeof(MediaPlayerCtrl).Assembly, typeof(GvrViewer).Assembly }
            .SelectMany(a => a.GetTypes()).Where(t => typeof(Component).IsAssignableFrom(t))
            .GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());
        // The chain of objects from the root to the line just read, each with its indentation; the
        // last entry shallower than a new line is that line's parent.
        var parents = new List<(int depth, GameObject go)>();
        // Field settings wait here until every object exists, because values name objects further
        // down, such as Control's ListBoxes naming MovieListBox1 to MovieListBox3.
        var settings = new List<(GameObject go, string key, string value)>();
        var inactive = new List<GameObject>();
        foreach (string raw in Layout.Split('\n'))
        {
            if (raw.Trim().Length == 0) continue;
            // Depth is the count of leading whitespace characters; the Trim below also drops a
            // trailing carriage return.
            int depth = raw.Length - raw.TrimStart().Length;
            string[] parts = raw.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var go = new GameObject(parts[0]);
            while (parents.Count > 0 && parents[^1].depth >= depth) parents.RemoveAt(parents.Count - 1);
            if (parents.Count > 0) go.transform.parent = parents[^1].go.transform;
            parents.Add((depth, go));
            // Every object gets both, so GetComponent<TextMesh>() finds one on any object, as
            // Driver.Text and the subtitle display rely on.
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<TextMesh>();
            foreach (string part in parts.Skip(1))
            {
                // A token's first character decides its kind; a plain word with none of @, * or #
                // and no '=' is a component type name.
                if (part[0] == '@') go.transform.localPosition = Vector(part.Substring(1));
                else if (part[0] == '*') go.transform.localScale = Vector(part.Substring(1));
                else if (part[0] == '#') go.tag = part.Substring(1);
                else if (part == "-inactive") inactive.Add(go);
                else if (part.Contains('=')) settings.Add((go, part.Substring(0, part.IndexOf('=')), part.Substring(part.IndexOf('=') + 1)));
                else go.AddComponent(types[part]);
            }
            // Checked after all of a line's tokens, so a BoxCollider named in the layout is not
            // added twice. An object gets one when any of its components declares OnTriggerEnter
            // or OnTriggerExit.
            if (go.GetComponent<Collider>() == null && go.GetComponents().Any(c => Methods(c.GetType()).Overlaps(new[] { "OnTriggerEnter", "OnTriggerExit" })))
                go.AddComponent<BoxCollider>();
        }
        // These two fields take assets rather than scene objects, so the layout cannot name them.
        var closeTexture = new Texture2D(64, 32);
        GameObject.Find("CenterBTN").GetComponent<CenterBTN>().closebtn = closeTexture;
        GameObject.Find("Control").GetComponent<VideoMediaPlayer>().defaultMaterial = new Material();
        // Named settings go before AutoWire, which then skips the fields they filled.
        foreach (var (go, key, value) in settings) Set(go, key, value);
        foreach (var go in Engine.Roots()) AutoWire(go);
        // Deactivation comes after all wiring, so DialogBox and MovieEndBox, the two -inactive
        // objects, are wired while they are still active.
        foreach (var go in inactive) go.SetActive(false);
        // Loading comes last, once all fields are set.
        Engine.LoadScene();
    }

    /// <summary>
    /// Collects the names of methods declared on the type and its bases, public or not. The walk
    /// stops before MonoBehaviour, so only the scripts' own methods count; for a type not deriving
    /// from MonoBehaviour, the walk goes up to object.
    /// </summary>
    static HashSet<string> Methods(Type t)
    {
        var set = new HashSet<string>();
        for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                set.Add(m.Name);
        return set;
    }

    /// <summary>
    /// Only the object's own components: GetComponentsInChildren also returns its descendants'
    /// components, which the filter drops.
    /// </summary>
    static IEnumerable<Component> GetComponents(this GameObject go) => go.GetComponentsInChildren<Component>().Where(c => c.gameObject == go);

    /// <summary>
    /// "0,-3,9" gives (0, -3, 9); numbers past the third are ignored, and fewer than three raise
    /// IndexOutOfRangeException.
    /// </summary>
    static Vector3 Vector(string s)
    {
        float[] v = s.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
        return new Vector3(v[0], v[1], v[2]);
    }

    /// <summary>The object of that name nearest the owner: in its subtree, then its parents' subtrees.</summary>
    public static GameObject Named(GameObject owner, string name)
    {
        // The owner's subtree is searched first, then each ancestor's in turn, so the nearest
        // object of that name wins. A search from MovieListBox2 finds its own drmico, not
        // MovieListBox1's, and a search from PanelSensor for Calibration reaches its parent, which
        // matches the name itself.
        for (Transform t = owner.transform; t != null; t = t.parent)
        {
            var found = Search(t, name);
            if (found != null) return found.gameObject;
        }
        // After the owner's own root, every root is searched in scene order, so a name in another
        // top-level tree is still found; null means no object anywhere has the name.
        return Engine.Roots().Select(r => Search(r.transform, name)).FirstOrDefault(f => f != null)?.gameObject;
    }

    /// <summary>
    /// Depth-first, each node before its children and the children in order, so among several
    /// matches under one node the one highest in the layout wins.
    /// </summary>
    static Transform Search(Transform t, string name)
    {
        if (t.gameObject.name == name) return t;
        for (int i = 0; i < t.childCount; i++)
        {
            var f = Search(t.GetChild(i), name);
            if (f != null) return f;
        }
        return null;
    }

    /// <summary>
    /// The fields the inspector would show: public ones and those marked [SerializeField].
    /// </summary>
    static IEnumerable<FieldInfo> Fields(Type t) =>
        t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(f => f.IsPublic || f.GetCustomAttribute<SerializeField>() != null);

    /// <summary>
    /// Turns a layout value into a field value by the field's type: parsed text for string, int,
    /// float and bool, a '|' list for arrays and List&lt;T&gt;, and otherwise the name of an
    /// object.
    /// </summary>
    static object Resolve(GameObject owner, Type type, string value)
    {
        if (type == typeof(string)) return value;
        if (type == typeof(int)) return int.Parse(value);
        if (type == typeof(float)) return float.Parse(value, CultureInfo.InvariantCulture);
        if (type == typeof(bool)) return bool.Parse(value);
        if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
        {
            Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
            // Each item is resolved as the element type:
            // ListBoxes=MovieListBox1|MovieListBox2|MovieListBox3 gives three items, each looked
            // up by name from the owner.
            var items = value.Split('|').Select(v => Resolve(owner, element, v)).ToList();
            var array = Array.CreateInstance(element, items.Count);
            for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
            // A list is built from the filled array through List<T>'s collection constructor.
            return type.IsArray ? array : Activator.CreateInstance(type, array);
        }
        var go = Named(owner, value) ?? throw new ArgumentException($"no object {value} for {owner.name}");
        if (type == typeof(GameObject)) return go;
        if (type == typeof(Transform)) return go.transform;
        // The component must be on the named object itself and of the field's type or a type
        // derived from it; otherwise an ArgumentException is thrown.
        return go.GetComponentsInChildren<Component>().FirstOrDefault(c => c.gameObject == go && type.IsInstanceOfType(c))
            ?? throw new ArgumentException($"no {type.Name} on {value} for {owner.name}");
    }

    /// <summary>
    /// The first component, in the order they were added, that has a field of that name takes the
    /// value; a key that no component has throws, so a misspelled key stops the build.
    /// </summary>
    static void Set(GameObject go, string key, string value)
    {
        foreach (var c in go.GetComponents())
        {
            var f = Fields(c.GetType()).FirstOrDefault(x => x.Name == key);
            if (f != null) { f.SetValue(c, Resolve(go, f.FieldType, value)); return; }
        }
        throw new ArgumentException($"no field {key} on {go.name}");
    }

    /// <summary>
    /// Fills each still-empty GameObject or component field of the app's scripts with the object
    /// named like the field, found from the owner as in Named, then does the same for every child,
    /// down the whole tree.
    /// </summary>
    static void AutoWire(GameObject go)
    {
        foreach (var c in go.GetComponents())
        {
            // Only scripts from the assembly of MovieJSON are filled; engine and plugin components
            // keep their fields as they are.
            if (c.GetType().Assembly != typeof(MovieJSON).Assembly) continue;
            foreach (var f in Fields(c.GetType()))
            {
                // Arrays and lists do not count as references here, so only single-object fields
                // are filled by name.
                bool reference = f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType);
                if (!reference || f.GetValue(c) is UnityEngine.Object o && o != null) continue;
                var target = Named(go, f.Name);
                if (target == null) continue;
                // A name that matches an object lacking the field's component type raises
                // ArgumentException, which leaves the field empty rather than stopping the build.
                try { f.SetValue(c, Resolve(go, f.FieldType, f.Name)); } catch (ArgumentException) { }
            }
        }
        for (int i = 0; i < go.transform.childCount; i++) AutoWire(go.transform.GetChild(i).gameObject);
    }
}
