/*
 * Builds the game's two scenes in code and registers each builder with Engine under its scene
 * name. Add<T> attaches a component and fills its serialized fields by reflection from an
 * anonymous object's properties. Small helpers create positioned objects, named sprites, colliders
 * and buttons. The main menu wires its buttons to MainMenu and SceneSkipManager and sets up the
 * rank window. The treatment scene builds two teeth with gums, an anesthesia point, a smell cloud,
 * six instrument trays at alignment anchors and a Spine face, then hands them all to
 * TreatmentStarter; the flag given to Register chooses the patient and the scurf teeth.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using OBTAVEL;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, built as their scene files would be: objects, components and serialized fields.
/// </summary>
public static class GameScenes
{
    /// <summary>The second patient's mouth also has scurf, which brushing treats.</summary>
    public static void Register(bool scurfPatient = false)
    {
        Engine.RegisterScene("MainMenu", BuildMainMenu);
        // The lambda captures scurfPatient, so every later build of Treatment uses the flag passed
        // here; Program calls Register before its first LoadScene.
        Engine.RegisterScene("Treatment", () => BuildTreatment(scurfPatient));
    }

    /// <summary>Sets the serialized fields named in the anonymous object, as a scene file does.</summary>
    public static T Add<T>(GameObject go, object fields = null) where T : Component
    {
        var component = go.AddComponent<T>();
        if (fields == null) return component;
        // Each public property of the anonymous object names one field by exact name, and its
        // value is copied in; with no object the component keeps its defaults.
        foreach (var p in fields.GetType().GetProperties())
        {
            FieldInfo f = null;
            // Walks from T up through its base types, looking only at fields declared at each
            // level, so private serialized fields of a base class such as BaseInstrument's
            // _instrumentTray are found. For a property marked [field: SerializeField] it tries
            // the backing field name, e.g. Gum's AttachedTooth is looked up as
            // <AttachedTooth>k__BackingField.
            for (var t = typeof(T); f == null && t != null; t = t.BaseType)
                f = t.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    ?? t.GetField("<" + p.Name + ">k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            // An unmatched name throws, with the component already added to the object.
            if (f == null) throw new ArgumentException(typeof(T).Name + " has no field " + p.Name);
            // The value must be assignable to the field's type, since SetValue gets it
            // unconverted.
            f.SetValue(component, p.GetValue(fields));
        }
        return component;
    }

    /// <summary>
    /// Creates a named object with the given component types, under parent or at the root when
    /// parent is null; x and y go to anchoredPosition when a RectTransform is among the types, else
    /// to localPosition with z 0.
    /// </summary>
    static GameObject Obj(string name, Transform parent, float x, float y, params Type[] components)
    {
        var go = new GameObject(name, components);
        // worldPositionStays false keeps the coordinates set below relative to the parent.
        go.transform.SetParent(parent, false);
        if (go.transform is RectTransform rect) rect.anchoredPosition = new Vector2(x, y);
        else go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    /// <summary>
    /// A Sprite carrying only a name, used wherever the scene needs art.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };

    /// <summary>
    /// Pass enabled false for art that starts hidden, such as the seal patch and the helper
    /// indicators.
    /// </summary>
    static SpriteRenderer Look(GameObject go, string sprite, bool enabled = true)
    {
        var r = go.AddComponent<SpriteRenderer>();
        r.sprite = Art(sprite);
        r.enabled = enabled;
        return r;
    }

    /// <summary>
    /// The sprays pass false so their bodies start unclickable.
    /// </summary>
    static BoxCollider2D Box(GameObject go, float w, float h, bool enabled = true)
    {
        var c = go.AddComponent<BoxCollider2D>();
        c.size = new Vector2(w, h);
        c.enabled = enabled;
        return c;
    }

    /// <summary>
    /// A UI object with Image and Button whose every click calls onClick.
    /// </summary>
    static Button UIButton(string name, Transform parent, float x, float y, Action onClick)
    {
        var go = Obj(name, parent, x, y, typeof(RectTransform), typeof(Image));
        var button = go.AddComponent<Button>();
        button.onClick.AddListener(() => onClick());
        return button;
    }

    static void BuildMainMenu()
    {
        // Root canvas; every menu element below is placed on it in anchored coordinates.
        var canvas = Obj("Canvas", null, 0, 0, typeof(RectTransform), typeof(Canvas)).transform;
        var menu = new GameObject("MainMenu").AddComponent<MainMenu>();
        // SceneSkipManager is given the scene name Treatment; its SwitchToScene is the Play
        // button's action and ResetProgress the reset button's.
        var skip = Add<SceneSkipManager>(new GameObject("SceneSkipManager"), new { SceneName = "Treatment" });
        Add<LevelBuyManager>(new GameObject("LevelBuyManager"));

        // The pause control gets only an Image, no Button, and is handed to MainMenu as a
        // RectTransform.
        menu.btnPause = (RectTransform)Obj("BtnPause", canvas, 800, 450, typeof(RectTransform), typeof(Image)).transform;
        menu.btnPlay = (RectTransform)UIButton("BtnPlay", canvas, 0, -300, skip.SwitchToScene).transform;
        UIButton("BtnSettings", canvas, -800, 450, menu.BtnSettings);
        UIButton("BtnResetProgress", canvas, -800, -450, skip.ResetProgress);
        menu.panelLanguage = (RectTransform)Obj("PanelLanguage", canvas, -75, -200, typeof(RectTransform), typeof(Image)).transform;
        menu.panelSettings = (RectTransform)Obj("PanelSettings", canvas, 0, -75, typeof(RectTransform), typeof(Image)).transform;
        menu.panelADS = (RectTransform)Obj("PanelADS", canvas, 50, 50, typeof(RectTransform), typeof(Image)).transform;
        Add<HiddenInformation>(Obj("Logo", canvas, 0, 300, typeof(RectTransform), typeof(Image)));

        // A rank window holding a bar image and a main image, handed to RangChange with eight rank
        // sprites.
        var window = (RectTransform)Obj("RangWindow", canvas, 0, 0, typeof(RectTransform)).transform;
        var bar = Obj("RangBar", window, 0, -100, typeof(RectTransform)).AddComponent<Image>();
        var rang = Obj("RangMain", window, 0, 100, typeof(RectTransform)).AddComponent<Image>();
        Add<RangChange>(new GameObject("RangChange"), new
        {
            rangWindow = window, rangBarFilling = bar, rangMain = rang,
            rang1 = Art("rang1"), rang2 = Art("rang2"), rang3 = Art("rang3"), rang4 = Art("rang4"),
            rang5 = Art("rang5"), rang6 = Art("rang6"), rang7 = Art("rang7"), rang8 = Art("rang8"),
        });
    }

    /// <summary>
    /// The tooth is returned through the out parameter and the root transform as the result;
    /// callers here use only the out value.
    /// </summary>
    static Transform Tooth(string name, float x, float y, string gumTag, out Tooth tooth, bool sealPatch)
    {
        var go = Obj(name, null, x, y);
        go.layer = 12;
        Look(go, "tooth");
        Box(go, 0.8f, 0.8f);
        SealState seal = null;
        // With sealPatch a hidden child tagged Seal with SealState is created and deactivated;
        // without it _sealPatch stays null.
        if (sealPatch)
        {
            var patch = Obj("Seal" + name, go.transform, 0, 0);
            patch.tag = "Seal";
            Look(patch, "seal", false);
            Box(patch, 0.6f, 0.6f);
            seal = patch.AddComponent<SealState>();
            patch.SetActive(false);
        }
        tooth = Add<Tooth>(go, new { _sealPatch = seal });
        // The gum sits 0.7 above the tooth, carries the caller's tag (e.g. Gum/Top) and points
        // back to its tooth.
        var gum = Obj("Gum" + name, go.transform, 0, 0.7f);
        gum.tag = gumTag;
        Look(gum, "gum");
        Box(gum, 0.8f, 0.4f);
        Add<Gum>(gum, new { AttachedTooth = tooth });
        return go.transform;
    }

    /// <summary>
    /// The start mark is put off screen at x 11 on the side x lies on, the end mark at (x, y); e.g.
    /// (-7.5, 3) gives start (-11, 3) and end (-7.5, 3).
    /// </summary>
    static AlignmentAnchor Anchor(string name, float x, float y, AlignmentSide side)
    {
        var go = Obj(name, null, 0, 0);
        var start = Obj("Start", go.transform, x < 0 ? -11 : 11, y).transform;
        var end = Obj("End", go.transform, x, y).transform;
        // _orientation is left at its default, ZoomedHorizontal, the enum's only member, so
        // BaseInstrument re-reads these marks on every show and hide.
        return Add<AlignmentAnchor>(go, new { _startMark = start, _endMark = end, _side = side });
    }

    /// <summary>A tray waiting off screen at its anchor's start.</summary>
    static GameObject Tray(string name, AlignmentAnchor anchor, out GameObject cover)
    {
        // Index 0 is the anchor's own transform and 1 its first child, the Start mark; its local
        // position equals its world one because the anchor sits at the origin with no parent.
        var start = anchor.transform.GetComponentsInChildren<Transform>()[1].localPosition;
        var tray = Obj(name, null, start.x, start.y);
        Look(tray, "tray");
        cover = Obj("Cover", tray.transform, 0, 0);
        Look(cover, "cover");
        return tray;
    }

    /// <summary>
    /// A clickable instrument at the tray's origin, so it moves with the tray.
    /// </summary>
    static GameObject Instrument(string name, GameObject tray, string sprite, float w, float h)
    {
        var go = Obj(name, tray.transform, 0, 0);
        Look(go, sprite);
        Box(go, w, h);
        return go;
    }

    static Syringe Syringe(string name, AnesthesiaType type, InstrumentType instrumentType, AlignmentAnchor anchor, Collider2D ignore)
    {
        // Each syringe gets its own tray and cover, waiting at the anchor's start.
        var tray = Tray(name + "Tray", anchor, out var cover);
        var go = Instrument(name, tray, "syringe", 0.5f, 1.2f);
        var needle = Obj(name + "Needle", go.transform, 0, 0.7f);
        var needleBox = Box(needle, 0.2f, 0.2f);
        needle.AddComponent<SyringeHead>();
        // The global syringe passes the smell cloud's collider, so its needle's IgnoreCollision
        // lists it; the local one passes null and gets none.
        if (ignore != null) Add<IgnoreCollision>(needle, new { CollidersToIgnore = new[] { ignore } });
        var piston = Obj(name + "Piston", go.transform, 0, -0.5f);
        // The same (0, -0.2) goes to Piston as CompletedPosition and to Syringe as
        // _endPistonPosition below.
        Add<Piston>(piston, new { CompletedPosition = new Vector3(0, -0.2f) });
        // _head is fetched with GetComponent because the SyringeHead added above was not kept.
        return Add<Syringe>(go, new
        {
            _anesthesiaType = type, _head = needle.GetComponent<SyringeHead>(), _piston = piston.transform,
            _endPistonPosition = new Vector3(0, -0.2f), _instrumentTray = tray, _disabledCover = cover, _instrumentType = instrumentType,
        });
    }

    static Spray Spray(string name, Transform parent, float x)
    {
        // x offsets the spray within its parent; the body collider starts disabled.
        var go = Obj(name, parent, x, 0);
        Look(go, "spray");
        Box(go, 0.5f, 1f, false);
        var shadow = Obj(name + "Shadow", go.transform, 0, -0.5f);
        Look(shadow, "shadow");
        var nozzle = Obj(name + "Nozzle", go.transform, 0, 0.5f);
        Box(nozzle, 0.2f, 0.2f);
        var particles = nozzle.AddComponent<ParticleSystem>();
        // The particles start stopped, so the nozzle emits nothing until something plays them.
        particles.Stop();
        var head = Add<SprayHead>(nozzle, new { _sprayParticles = particles });
        // The indicator is a UI Image under a RectTransform, created inactive.
        var indicator = Obj(name + "Indicator", go.transform, 0, 1f, typeof(RectTransform)).AddComponent<Image>();
        indicator.gameObject.SetActive(false);
        return Add<Spray>(go, new { _shadow = shadow, _sprayHead = head, _indicatorImage = indicator });
    }

    static void BuildTreatment(bool scurfPatient)
    {
        var camera = Obj("Main Camera", null, 0, 0);
        // z -10 puts the camera in front of the scene objects, which lie at z 0.
        camera.transform.localPosition = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();

        // Tooth1 has no seal patch and Tooth2 has one; both gums are tagged Gum/Top.
        Tooth("Tooth1", -1, 1.5f, "Gum/Top", out var tooth1, false);
        Tooth("Tooth2", 1, 1.5f, "Gum/Top", out var tooth2, true);
        var point = Obj("AnesthesiaPoint", null, 0, -2.5f);
        // Tagged Gum/None, with a particle system that TreatmentStarter receives as the anesthesia
        // point.
        point.tag = "Gum/None";
        Box(point, 0.5f, 0.5f);
        var pointParticles = point.AddComponent<ParticleSystem>();
        var cloud = Obj("SmellCloud", null, 0, -0.5f);
        cloud.tag = "SmellCloud";
        Look(cloud, "smell");
        // The cloud's collider is kept for the global syringe's IgnoreCollision.
        var cloudBox = Box(cloud, 2f, 1f);
        var smell = cloud.AddComponent<SmellsCloud>();

        // Three anchors on the left at x -7.5 and three on the right; the spray anchor's x 7 still
        // starts off screen at 11.
        var localAnchor = Anchor("AnchorLeftTop", -7.5f, 3, AlignmentSide.Left);
        var local = Syringe("LocalSyringe", AnesthesiaType.Local, InstrumentType.SyringeLocal, localAnchor, null);
        var globalAnchor = Anchor("AnchorLeftMiddle", -7.5f, 0.5f, AlignmentSide.Left);
        var global = Syringe("GlobalSyringe", AnesthesiaType.Global, InstrumentType.SyringeGlobal, globalAnchor, cloudBox);

        var probeAnchor = Anchor("AnchorLeftBottom", -7.5f, -2, AlignmentSide.Left);
        var probeTray = Tray("ProbeTray", probeAnchor, out var probeCover);
        var probe = Instrument("SealProbe", probeTray, "probe", 0.3f, 1.2f);
        var probeHead = Obj("ProbeHead", probe.transform, 0, 0.7f);
        Look(probeHead, "material", false);
        Box(probeHead, 0.2f, 0.2f);
        // The probe head's material sprite starts hidden; SealProbeHead is given the sealed
        // sprite.
        var sealHead = Add<SealProbeHead>(probeHead, new { _sealedSprite = Art("sealed") });
        var probeHelper = Look(Obj("ProbeHelper", probe.transform, 0, 0), "helper", false);

        var jarAnchor = Anchor("AnchorRightTop", 7.5f, 3, AlignmentSide.Right);
        var jarTray = Tray("MaterialTray", jarAnchor, out var jarCover);
        var jar = Instrument("seal_material_instrument", jarTray, "jar", 1f, 1f);
        var jarHelper = Look(Obj("MaterialHelper", jar.transform, 0, 0), "helper", false);
        // SealProbe is added before SealMaterial because the material's _sealProbe field needs it.
        var sealProbe = Add<SealProbe>(probe, new { _sealHead = sealHead, _instrumentHelper = probeHelper, _instrumentTray = probeTray, _disabledCover = probeCover });
        var material = Add<SealMaterial>(jar, new { _helperIndicator = jarHelper, _sealProbe = sealProbe, _instrumentTray = jarTray, _disabledCover = jarCover });

        var sprayAnchor = Anchor("AnchorRightMiddle", 7f, 0, AlignmentSide.Right);
        var sprayTray = Tray("SprayTray", sprayAnchor, out var sprayCover);
        var enabler = Instrument("SprayEnabler", sprayTray, "spray tray", 2f, 1.5f);
        var sprays = Obj("Sprays", enabler.transform, 0, 0);
        // Two sprays half a unit either side of the Sprays object, which SprayEnabler gets as
        // AdditiveSpray along with the napkin.
        var spray1 = Spray("Spray1", sprays.transform, -0.5f);
        var spray2 = Spray("Spray2", sprays.transform, 0.5f);
        var napkin = Obj("Napkin", enabler.transform, 0, 0, typeof(SpriteRenderer));
        var sprayEnabler = Add<SprayEnabler>(enabler, new
        {
            AdditiveNapkin = napkin.transform, AdditiveSpray = sprays.transform, _spray1 = spray1, _spray2 = spray2,
            _instrumentTray = sprayTray, _disabledCover = sprayCover,
        });

        var brushAnchor = Anchor("AnchorRightBottom", 7.5f, -3, AlignmentSide.Right);
        var brushTray = Tray("ToothbrushTray", brushAnchor, out var brushCover);
        var brush = Instrument("Toothbrush", brushTray, "toothbrush", 0.3f, 1.2f);
        var brushHead = Obj("BrushHead", brush.transform, 0, 0.7f);
        Box(brushHead, 0.3f, 0.3f);
        var bubbles = brushHead.AddComponent<ParticleSystem>();
        // The bubbles are built with emission off.
        bubbles.EnableEmission(false);
        var head = Add<ToothbrushHead>(brushHead, new { ToothbrushBubbles = bubbles });
        var toothbrush = Add<Toothbtrush>(brush, new { _toothbrushHead = head, _instrumentTray = brushTray, _disabledCover = brushCover });

        var face = Obj("Face", null, 0, 4);
        var faces = new List<FacePosition>();
        // One FacePosition per CharNames value, its private fields set by reflection; x is the
        // enum index minus 2, so Drug sits at (-2, 4), Papa at (0, 4) and Liza at (2, 4).
        foreach (CharNames name in Enum.GetValues(typeof(CharNames)))
        {
            var position = new FacePosition();
            typeof(FacePosition).GetField("_charName", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(position, name);
            typeof(FacePosition).GetField("_position", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(position, new Vector2((int)name - 2, 4));
            faces.Add(position);
        }
        // Two Spine skeletons: the face at the container's origin and the mouth one unit below.
        var spine = Add<SpineController>(face, new
        {
            _faceAnimation = Obj("FaceSkeleton", face.transform, 0, 0).AddComponent<SkeletonAnimation>(),
            _mouthAnimation = Obj("MouthSkeleton", face.transform, 0, -1).AddComponent<SkeletonAnimation>(),
            _facePositions = faces, _faceContainer = face.transform,
        });

        // With scurfPatient the patient is Papa and both teeth have scurf, otherwise Mama with no
        // scurf teeth; Tooth1 has bad gums and Tooth2 the seal. Instruments and anchors are listed
        // so each instrument shares its index with the anchor its tray was placed at.
        Add<TreatmentStarter>(new GameObject("TreatmentStarter"), new
        {
            _patient = scurfPatient ? CharNames.Papa : CharNames.Mama, _face = spine,
            _badGumTeeth = new List<Tooth> { tooth1 }, _sealTeeth = new List<Tooth> { tooth2 },
            _scurfTeeth = scurfPatient ? new List<Tooth> { tooth1, tooth2 } : new List<Tooth>(),
            _anesthesiaPoints = new List<ParticleSystem> { pointParticles }, _smellsClouds = new List<SmellsCloud> { smell },
            _instruments = new BaseInstrument[] { local, global, sprayEnabler, sealProbe, material, toothbrush },
            _anchors = new[] { localAnchor, globalAnchor, sprayAnchor, probeAnchor, jarAnchor, brushAnchor },
        });
    }
}
