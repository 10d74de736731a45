// Does Unity's part: one of each mechanism of the real levels beside the puzzle, moving plain models.
// Each sits in its own band below the puzzle so that no click ray meets another's parts.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds, under the level root, one working copy of each button-driven mechanism: plain boxes
/// stand in for buttons and models, the level scripts are added, and their public fields are wired.
/// Scenes.Level calls Build once per level after clearing Scenes.Models and Scenes.Buttons. Every
/// button and moving model made here adds its name to one of those lists, so Show can print its
/// colour or pose. Buttons that share models get the same references in each script. Paired buttons
/// are linked to each other only after both exist.
/// </summary>
static class Mechanisms
{
    /// <summary>
    /// The colour every button starts with, the last level's key included; Show prints the current
    /// colour, so a different value there means a script recoloured it.
    /// </summary>
    static readonly Color ButtonColor = new Color(0.8f, 0.5f, 0.2f);

    /// <summary>
    /// Makes a clickable button: a thin collider (0.3 deep) for the click ray, a renderer coloured
    /// ButtonColor, and its name in Scenes.Buttons. The renderer is returned because the scripts
    /// take it as btnColor.
    /// </summary>
    static MeshRenderer Button(string name, Transform parent, float x, float y, float z)
    {
        GameObject go = Scenes.Make(name, parent, x, y, z);
        go.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 0.3f);
        MeshRenderer mesh = go.AddComponent<MeshRenderer>();
        mesh.material.color = ButtonColor;
        Scenes.Buttons.Add(name);
        return mesh;
    }

    /// <summary>
    /// Makes a moving model with a collider and a renderer and lists its name for Show. Only
    /// Build06 passes a tag other than the default Untagged.
    /// </summary>
    static Transform Model(string name, Transform parent, float x, float y, float z, string tag = "Untagged")
    {
        GameObject go = Scenes.Make(name, parent, x, y, z);
        go.tag = tag;
        go.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 0.8f);
        go.AddComponent<MeshRenderer>();
        Scenes.Models.Add(name);
        return go.transform;
    }

    /// <summary>
    /// A bare pivot with no collider or renderer, so it takes no clicks; it is still listed so Show
    /// prints how it moves or turns.
    /// </summary>
    static Transform Group(string name, Transform parent, float x, float y, float z)
    {
        Scenes.Models.Add(name);
        return Scenes.Make(name, parent, x, y, z).transform;
    }

    public static void Build(Transform root)
    {
        // Two mirrored buttons at x -2 and 2; the type string is both the name suffix and the
        // script's btntype.
        foreach (string type in new[] { "Left", "Right" })
        {
            MeshRenderer btn = Button("Fillet" + type, root, type == "Left" ? -2 : 2, -8, 0);
            FilletBtn fillet = btn.gameObject.AddComponent<FilletBtn>();
            fillet.btnColor = btn;
            fillet.btntype = type;
        }

        MeshRenderer rotBtn = Button("RotBtn", root, -2, -16, 0);
        BtnMrg mrg = rotBtn.gameObject.AddComponent<BtnMrg>();
        mrg.btnColor = rotBtn;
        mrg.rotType = RotType.Up;
        Transform rotGroup = Group("RotGroup", root, 2, -16, 0);
        mrg.boxParent = rotGroup.gameObject.AddComponent<BoxRot>();
        // The piece sits 0.5 off the group's pivot, so a turn of the group changes its printed
        // position.
        Model("RotPiece", rotGroup, 0.5f, 0, 0);

        Transform slide = Model("Slide01Model", root, 0, -24, 0);
        // Both slide buttons share one model and the same 0 to 2 range. Each holds the other
        // through `other`, which is set after the loop because pair[1] does not exist while
        // pair[0] is being made.
        SpecialBtn01[] pair = new SpecialBtn01[2];
        for (int i = 0; i < 2; i++)
        {
            MeshRenderer btn = Button(i == 0 ? "Slide01L" : "Slide01R", root, -2, -24, i == 0 ? -2 : 2);
            pair[i] = btn.gameObject.AddComponent<SpecialBtn01>();
            pair[i].btnColor = btn;
            pair[i].model = slide.gameObject;
            pair[i].btntype = i == 0 ? "left" : "right";
            pair[i].modelStart = 0;
            pair[i].modelFinish = 2;
        }
        pair[0].other = pair[1];
        pair[1].other = pair[0];

        Build02(root);
        Build03(root);
        Build04(root);
        Build05(root);
        Build06(root);
        Build07(root);
        Build08(root);
        BuildLast(root);
    }

    static void Build02(Transform root)
    {
        // As in the levels, the coloured child takes the clicks and its parent holds the script.
        MeshRenderer btn = Button("Btn02", Scenes.Make("Btn02Base", root, -3, -32, 0).transform, 0, 0, 0);
        SpecialBtn02 b = btn.transform.parent.gameObject.AddComponent<SpecialBtn02>();
        b.btnColor = btn;
        Transform box = Scenes.Make("Group02", root, 1, -32, 0).transform;
        Transform[] groups = new Transform[5];
        // All five groups sit at the box's origin, and all four pieces start under group0 in a 2
        // by 2 layout at ±0.5 in x and z.
        for (int i = 0; i < 5; i++) groups[i] = Group("group" + i, box, 0, 0, 0);
        b.group0 = groups[0]; b.group1 = groups[1]; b.group2 = groups[2]; b.group3 = groups[3]; b.group4 = groups[4];
        GameObject p1 = Model("Piece02A", groups[0], 0.5f, 0, -0.5f).gameObject, p2 = Model("Piece02B", groups[0], -0.5f, 0, -0.5f).gameObject;
        GameObject p3 = Model("Piece02C", groups[0], 0.5f, 0, 0.5f).gameObject, p4 = Model("Piece02D", groups[0], -0.5f, 0, 0.5f).gameObject;
        // The six lists are overlapping sets of the same pieces: p1 is in lists 1 and 5, p2 in 2
        // and 6, p3 in 3 and 4, and p4 in 3 and 6.
        b.listGroup1 = new List<GameObject> { p1 };
        b.listGroup2 = new List<GameObject> { p2 };
        b.listGroup3 = new List<GameObject> { p3, p4 };
        b.listGroup4 = new List<GameObject> { p3 };
        b.listGroup5 = new List<GameObject> { p1 };
        b.listGroup6 = new List<GameObject> { p2, p4 };
    }

    static void Build03(Transform root)
    {
        Transform box = Scenes.Make("Group03", root, 1, -40, 0).transform;
        Transform rot1 = Model("Rot03A", box, -1, 0, 1.5f), rot2 = Model("Rot03B", box, 1, 0, 1.5f);
        GameObject move3 = Model("Move03A", box, 0, 0, -1).gameObject, move4 = Model("Move03B", box, -1, 1, 0).gameObject;
        string[] types = { "move", "rotLeft", "rotRight" };
        for (int i = 0; i < 3; i++)
        {
            // Three buttons at z -1.5, 0 and 1.5 (i * 1.5 - 1.5), each with its own btntype and
            // the same four model references.
            MeshRenderer btn = Button("Btn03" + types[i], root, -3, -40, i * 1.5f - 1.5f);
            SpecialBtn03 b = btn.gameObject.AddComponent<SpecialBtn03>();
            b.btnColor = btn;
            b.btntype = types[i];
            b.rotModel1 = rot1; b.rotModel2 = rot2; b.moveModel3 = move3; b.moveModel4 = move4;
        }
    }

    static void Build04(Transform root)
    {
        MeshRenderer btn = Button("Btn04", Scenes.Make("Btn04Base", root, -3, -48, 0).transform, 0, 0, 0);
        // As in Build02, the script goes on the base, and the renderer it colours is the child
        // button.
        SpecialBtn04 b = btn.transform.parent.gameObject.AddComponent<SpecialBtn04>();
        b.btnColor = btn;
        Transform box = Scenes.Make("Group04", root, 1, -48, 0).transform;
        b.model1 = Model("Model04A", box, 0, 2, 0);
        b.model2 = Model("Model04B", box, -1, 0, 0);
        b.model3 = Model("Model04C", box, 0, 0, -1);
    }

    static void Build05(Transform root)
    {
        Transform box = Scenes.Make("Group05", root, 1, -56, 0).transform;
        Transform moveLeft = Model("Move05L", box, -1, 0, 0.5f), moveRight = Model("Move05R", box, 0.5f, 0, -1);
        Transform rotLeft = Model("Rot05L", box, -1, 1.5f, -1), rotRight = Model("Rot05R", box, 1, 1.5f, 1);
        string[] types = { "left", "center", "right" };
        MeshRenderer[] btns = new MeshRenderer[3];
        // All three buttons are made before any script is added, so every script can hold all
        // three renderers in leftBtn, centerBtn and rightBtn.
        for (int i = 0; i < 3; i++) btns[i] = Button("Btn05" + types[i], root, -3, -56, i * 1.5f - 1.5f);
        for (int i = 0; i < 3; i++)
        {
            SpecialBtn05 b = btns[i].gameObject.AddComponent<SpecialBtn05>();
            b.btnColor = btns[i];
            b.btntype = types[i];
            b.leftBtn = btns[0]; b.centerBtn = btns[1]; b.rightBtn = btns[2];
            b.moveLeft = moveLeft; b.moveRight = moveRight; b.rotLeft = rotLeft; b.rotRight = rotRight;
        }
    }

    static void Build06(Transform root)
    {
        Transform box = Scenes.Make("Group06", root, 1, -64, 0).transform;
        // rotH and rotV are empty pivots at the box centre, and the pieces start under rotH. The
        // check boxes are not listed, so Show does not print them.
        Transform rotH = Group("rotH", box, 0, 0, 0), rotV = Group("rotV", box, 0, 0, 0);
        Transform check1 = Scenes.Make("checkBox1", box, -1, 0, 0).transform, check2 = Scenes.Make("checkBox2", box, 1, 0, 0).transform;
        List<Transform> pieces = new List<Transform> { Model("Piece06A", rotH, -1, 0, 0, "RotModel"), Model("Piece06B", rotH, 1, 0, 0, "RotModel"), Model("Piece06C", rotH, 0, 0, 1.5f, "RotModel") };
        string[] types = { "hL", "hR", "flip" };
        for (int i = 0; i < 3; i++)
        {
            MeshRenderer btn = Button("Btn06" + types[i], root, -3, -64, i * 1.5f - 1.5f);
            SpecialBtn06 b = btn.gameObject.AddComponent<SpecialBtn06>();
            b.btnColor = btn;
            b.btntype = types[i];
            b.rotH = rotH; b.rotV = rotV; b.checkBox1 = check1; b.checkBox2 = check2; b.allModel = pieces;
        }
    }

    static void Build07(Transform root)
    {
        Transform left = Model("Model07L", root, -1, -72, 2), right = Model("Model07R", root, 2, -72, -1);
        string[] types = { "LL", "LR", "RL", "RR" };
        SpecialBtn07[] btns = new SpecialBtn07[4];
        for (int i = 0; i < 4; i++)
        {
            // Four buttons at z -2, -0.5, 1 and 2.5.
            MeshRenderer btn = Button("Btn07" + types[i], root, -4, -72, i * 1.5f - 2);
            btns[i] = btn.gameObject.AddComponent<SpecialBtn07>();
            btns[i].btnColor = btn;
            btns[i].btntype = types[i];
            btns[i].ModelLeft = left;
            btns[i].ModelRight = right;
        }
        // i ^ 1 pairs index 0 with 1 and index 2 with 3, so LL and LR, and RL and RR, each get the
        // other's renderer. This needs its own loop because btns[i ^ 1] may not exist yet during
        // the first loop.
        for (int i = 0; i < 4; i++) btns[i].otherBtnColor = btns[i ^ 1].btnColor;
    }

    static void Build08(Transform root)
    {
        Transform box = Scenes.Make("Group08", root, 1, -80, 0).transform;
        Transform m1 = Model("Model08A", box, -1, 0, 0), m2 = Model("Model08B", box, 0, 0, 0), m3 = Model("Model08C", box, 1, 0, 0);
        SpecialBtn08[] btns = new SpecialBtn08[2];
        for (int i = 0; i < 2; i++)
        {
            MeshRenderer btn = Button(i == 0 ? "Btn08Left" : "Btn08Right", root, -3, -80, i == 0 ? -1 : 1);
            btns[i] = btn.gameObject.AddComponent<SpecialBtn08>();
            btns[i].btnColor = btn;
            btns[i].btntype = i == 0 ? "Left" : "Right";
            // Both buttons share the three models in a row at x -1, 0 and 1, and the same leftTime
            // of 1.5.
            btns[i].model1 = m1; btns[i].model2 = m2; btns[i].model3 = m3;
            btns[i].leftTime = 1.5f;
        }
        btns[0].otherBtnColor = btns[1].btnColor;
        btns[1].otherBtnColor = btns[0].btnColor;
    }

    static void BuildLast(Transform root)
    {
        // LastModel is a bare group that carries LastLevel; its button and tiles are children, so
        // they move with it.
        Transform model = Group("LastModel", root, 0, -88, 0);
        LastLevel last = model.gameObject.AddComponent<LastLevel>();
        last.btn = Scenes.Make("btn_left", model, -4, 0, 0);
        // The collider is on btn_left, but the renderer is on its child 01, so the click hits the
        // parent and the colour lives on the child.
        last.btn.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 0.3f);
        MeshRenderer key = Scenes.Make("01", last.btn.transform).AddComponent<MeshRenderer>();
        key.material.color = ButtonColor;
        // Listed by path, so Show's lookup matches the trailing "/btn_left/01" and reaches the
        // child that has the renderer.
        Scenes.Buttons.Add("btn_left/01");
        for (int i = 0; i < 7; i++)
        {
            // Seven top tiles at x -3 to 3 and y 0.5, and seven side tiles at the same x and z
            // -0.5, one pair per step.
            last.topMeshItem.Add(Scenes.Make("top" + i, model, i - 3, 0.5f, 0).AddComponent<MeshRenderer>());
            last.sideMeshItem.Add(Scenes.Make("side" + i, model, i - 3, 0, -0.5f).AddComponent<MeshRenderer>());
        }
    }
}
