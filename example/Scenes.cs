// Does Unity's part: builds the scenes the editor would have saved. Build index 0 is the boot scene;
// levels 1 to 50, each named by its number, are all built from one layout.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Registers the boot scene and fifty level scenes with Engine and holds the builders they run. The
/// boot builder makes the Global object, the UI manager with its buttons, icons and overlays, and
/// the sound manager. The level builder makes the camera, lights, background panels and a three-box
/// puzzle, then hands off to Mechanisms. Make and Sprite are the shared helpers that set a new
/// object's local pose and attach NGUI sprites.
/// </summary>
public static class Scenes
{
    /// <summary>The moving models and the buttons whose pose and colour `show` prints, by name.</summary>
    public static readonly List<string> Models = new List<string>(), Buttons = new List<string>();

    public static void Register()
    {
        Engine.AddScene(0, "Boot", Boot);
        // Every index from 1 to 50 maps to the same Level builder; only the scene name, the index
        // as text, differs.
        for (int i = 1; i <= 50; i++) Engine.AddScene(i, i.ToString(), Level);
    }

    public static GameObject Make(string name, Transform parent, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        // The pose is set in local terms after parenting, so the coordinates are relative to the
        // parent, and the object starts unrotated at unit scale whatever the parent's transform.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        return go;
    }

    public static UISprite Sprite(string name, GameObject parent, bool collider = false)
    {
        GameObject go = Make(name, parent.transform);
        // The collider is added before the sprite; only sprites that should take NGUI clicks pass
        // true.
        if (collider) go.AddComponent<BoxCollider>();
        return go.AddComponent<UISprite>();
    }

    static void Boot()
    {
        GameObject global = Make("Global", null);
        global.AddComponent<Global>();
        GameObject ui = Make("UI", global.transform, 0, 1000, 0);
        UIMrg mrg = ui.AddComponent<UIMrg>();
        Make("Camera", ui.transform).AddComponent<Camera>();
        mrg.settingBtn = Sprite("settingBtn", ui, true).gameObject;
        GameObject option = Make("optionGroup", ui.transform);
        option.AddComponent<UIPanel>();
        mrg.optionGroup = option;
        mrg.backgroundBtn = Sprite("backgroundBtn", option, true).gameObject;
        // The background button's collider starts disabled.
        mrg.backgroundBtn.GetComponent<Collider>().enabled = false;
        mrg.mouseBtn = Make("mouseBtn", option.transform);
        mrg.mouseBtn.AddComponent<BoxCollider>();
        // Each entry is "group/side": mode1 gets a right sprite and mode2 a left one, each with a
        // mouse sprite at alpha 0.47. Only mode2 starts active.
        foreach (string mode in new[] { "mode1/right", "mode2/left" })
        {
            GameObject group = Make(mode.Split('/')[0], mrg.mouseBtn.transform);
            Sprite(mode.Split('/')[1], group).alpha = 0.47f;
            Sprite("mouse", group).alpha = 0.47f;
            group.SetActive(mode.StartsWith("mode2"));
        }
        UISprite voice = Sprite("voiceBtn", option, true);
        voice.spriteName = "ui_voice01";
        mrg.voiceBtn = voice.gameObject;
        mrg.exitBtn = Sprite("exitBtn", option, true).gameObject;
        mrg.admin = Sprite("admin", option, true);
        GameObject levels = Make("levels", option.transform);
        // Fifty icons named 1 to 50, each with a collider that starts disabled; levelIcon[i - 1]
        // is the icon just added.
        for (int i = 1; i <= 50; i++)
        {
            mrg.levelIcon.Add(Sprite(i.ToString(), levels, true));
            mrg.levelIcon[i - 1].GetComponent<Collider>().enabled = false;
        }
        // The settings group is hidden only after all its children exist.
        option.SetActive(false);
        mrg.bombGroup = Make("bombGroup", ui.transform, 3, 5);
        mrg.num1 = Make("num1", mrg.bombGroup.transform).AddComponent<MeshRenderer>();
        mrg.num2 = Make("num2", mrg.bombGroup.transform).AddComponent<MeshRenderer>();
        mrg.changeClick = Make("changeClick", ui.transform);
        mrg.clickLeft = Sprite("clickLeft", mrg.changeClick);
        mrg.clickRight = Sprite("clickRight", mrg.changeClick);
        mrg.leftBtn = Sprite("leftBtn", ui, true).gameObject;
        mrg.rightBtn = Sprite("rightBtn", ui, true).gameObject;
        mrg.grid = Make("grid", ui.transform, 0, -40).AddComponent<UIGrid>();
        mrg.dot = Sprite("dot", ui).gameObject;
        mrg.dotBG = Sprite("dotBG", ui).gameObject;
        mrg.dotBG.SetActive(false);
        mrg.uiFinger = Make("uiFinger", ui.transform);
        UIFinger finger = mrg.uiFinger.AddComponent<UIFinger>();
        finger.panelBG = Sprite("panelBG", mrg.uiFinger, true);
        finger.fingerUp = Sprite("fingerUp", mrg.uiFinger).gameObject;
        finger.fingerDown = Sprite("fingerDown", mrg.uiFinger).gameObject;
        finger.fingerUp.SetActive(false);
        finger.fingerDown.SetActive(false);
        mrg.uiFinger.SetActive(false);
        mrg.AwakeCut = Make("AwakeCut", ui.transform).AddComponent<UIPanel>();
        GameObject sound = Make("SoundMgr", global.transform);
        sound.AddComponent<SoundMgr>().bgm = Make("bgm", sound.transform).AddComponent<AudioSource>();
    }

    static void Level()
    {
        // The lists are static and outlive a scene, so they are cleared before this level adds its
        // names; otherwise Show would also print names from earlier loads.
        Models.Clear();
        Buttons.Clear();
        GameObject root = Make("GameRoot", null);
        root.AddComponent<GameRoot>();
        // The camera sits 11.547 along x, y and -z from the root and is turned 35.264 about x and
        // -45 about y. Its forward works out to about (-0.577, -0.577, 0.577), pointing back at
        // the root's origin.
        GameObject cam = Make("MainCamera", Make("CameraGroup", root.transform).transform, 11.547f, 11.547f, -11.547f);
        cam.tag = "MainCamera";
        cam.transform.localRotation = Quaternion.Euler(new Vector3(35.264f, -45f, 0));
        cam.AddComponent<Camera>();
        GameObject lights = Make("LightingGroup", root.transform);
        // Both lights start disabled.
        Make("Mistacklight", lights.transform).AddComponent<Light>().enabled = false;
        Make("Winlight", lights.transform).AddComponent<Light>().enabled = false;
        GameObject gameBox = Make("GameBox", root.transform);
        gameBox.AddComponent<LevelCtrl>();
        Models.Add("GameBox");
        Puzzle(gameBox.transform);
        // Each key holder gets two children named model1 and model2, which Show lists under keys.
        foreach (string keys in new[] { "boxModel1", "boxModel2" })
        {
            GameObject model = Make(keys, gameBox.transform);
            Make("model1", model.transform);
            Make("model2", model.transform);
        }
        foreach (string side in new[] { "bgLeft", "bgRight" })
        {
            GameObject bg = Make(side, root.transform);
            bg.tag = side;
            Transform c = cam.transform;
            // Both panels are placed in world space, 40 units along the camera's forward and 8 to
            // either side along its right. With 16-wide colliders, one covers -16 to 0 and the
            // other 0 to 16 across the view, so they meet at its centre line.
            bg.transform.position = c.forward * 40f + c.right * (side == "bgLeft" ? -8f : 8f);
            bg.transform.rotation = c.rotation;
            bg.AddComponent<BoxCollider>().size = new Vector3(16, 100, 0.1f);
        }
        Mechanisms.Build(root.transform);
    }

    static readonly string[] Sides = { "top", "bottom", "front", "back", "left", "right" };
    /// <summary>
    /// These arrays are index-aligned with Sides. Each face is moved 0.5 from the box centre and
    /// turned so its local +x points outward: top sits at (0, 0.5, 0) and is turned 90 about z,
    /// which takes +x to +y.
    /// </summary>
    static readonly Vector3[] SidePos = { new Vector3(0, 0.5f, 0), new Vector3(0, -0.5f, 0), new Vector3(0, 0, -0.5f), new Vector3(0, 0, 0.5f), new Vector3(-0.5f, 0, 0), new Vector3(0.5f, 0, 0) };
    static readonly Vector3[] SideEuler = { new Vector3(0, 0, 90), new Vector3(0, 0, -90), new Vector3(0, 90, 0), new Vector3(0, -90, 0), new Vector3(0, 180, 0), Vector3.zero };

    /// <summary>Three unit boxes in a row along x; see the README for the faces.</summary>
    static void Puzzle(Transform gameBox)
    {
        // Boxes at x -1, 0 and 1; the faces between neighbours and the bottoms are None.
        Transform a = Box(gameBox, "BoxA", -1), b = Box(gameBox, "BoxB", 0), c = Box(gameBox, "BoxC", 1);
        // Of A's four arrows, only the second is shown.
        Face(a, "top", FaceState.Arrow).arrow[1].SetActive(true);
        Face(a, "front", FaceState.Cross);
        Face(a, "back", FaceState.Bomb);
        Face(a, "left", FaceState.Normal);
        Face(a, "right", FaceState.None);
        Face(a, "bottom", FaceState.None);
        Face(b, "top", FaceState.Bomb);
        // B's front starts open, and its number object is renamed tip.
        Face(b, "front", FaceState.Normal, true).gameObject.name = "tip";
        Face(b, "back", FaceState.Normal);
        Face(b, "left", FaceState.None);
        Face(b, "right", FaceState.None);
        Face(b, "bottom", FaceState.None);
        Face(c, "top", FaceState.Normal, true, FaceColor.Current);
        Face(c, "front", FaceState.Nook);
        Face(c, "back", FaceState.Normal);
        Face(c, "right", FaceState.Bomb, false, FaceColor.Blue);
        Face(c, "left", FaceState.None);
        Face(c, "bottom", FaceState.None);
    }

    public static Transform Box(Transform parent, string name, float x)
    {
        GameObject box = Make(name, parent, x);
        box.AddComponent<BoxMrg>().destroySelf = true;
        return box.transform;
    }

    /// <summary>A face: its outward normal is its local right axis. Returns its number.</summary>
    public static Num Face(Transform box, string side, FaceState state, bool open = false, FaceColor color = FaceColor.Orange)
    {
        // An unknown side gives -1 here, and the array lookups below then throw.
        int i = Array.IndexOf(Sides, side);
        GameObject go = Make(side, box, SidePos[i].x, SidePos[i].y, SidePos[i].z);
        go.transform.localRotation = Quaternion.Euler(SideEuler[i]);
        go.tag = "Surface";
        // The collider is 0.02 thin along x, the outward normal. The number sits 0.011 out along
        // that normal, just past the face's half-thickness of 0.01, so a ray from outside meets
        // the number's collider first.
        go.AddComponent<BoxCollider>().size = new Vector3(0.02f, 1, 1);
        MeshRenderer mesh = go.AddComponent<MeshRenderer>();
        mesh.material.color = Tools.GetColor(color);
        // An open face keeps its collider and number but hides its mesh.
        mesh.enabled = !open;
        Surface face = go.AddComponent<Surface>();
        face.faceState = state;
        face.faceColor = color;
        face.mesh = mesh;
        GameObject n = Make("Num", go.transform, 0.011f);
        n.tag = "Number";
        n.AddComponent<BoxCollider>().size = new Vector3(0.02f, 0.9f, 0.9f);
        face.number = n.AddComponent<Num>();
        face.number.mesh = n.AddComponent<MeshRenderer>();
        // Only Arrow faces get four arrow children, all inactive until a caller turns one on.
        for (int k = 0; k < 4 && state == FaceState.Arrow; k++)
        {
            GameObject arrow = Make("arrow" + k, n.transform);
            arrow.AddComponent<MeshRenderer>();
            arrow.SetActive(false);
            face.number.arrow.Add(arrow);
        }
        return face.number;
    }
}
