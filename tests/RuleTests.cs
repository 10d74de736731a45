using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The number rules and the box-completion rule, on small layouts built in process.</summary>
public class RuleTests
{
    Transform root;
    readonly Dictionary<string, Transform> boxes = new Dictionary<string, Transform>();
    readonly Dictionary<string, Surface> faces = new Dictionary<string, Surface>();
    GameRoot game;

    void Build(Action layout)
    {
        Engine.Reset();
        Engine.Build(() =>
        {
            root = Scenes.Make("GameBox", null).transform;
            root.gameObject.AddComponent<LevelCtrl>();
            game = Scenes.Make("GameRoot", null).AddComponent<GameRoot>();
            layout();
        });
    }

    void Box(string name, float x, float y = 0, float z = 0)
    {
        boxes[name] = Scenes.Box(Scenes.Make("at" + name, root, 0, y, z).transform, name, x);
    }

    void Face(string box, string side, FaceState state, bool open = false)
    {
        Num num = Scenes.Face(boxes[box], side, state, open);
        faces[box + "." + side] = num.transform.parent.GetComponent<Surface>();
    }

    /// <summary>B's top is covered, as at level start, and counts. A and C are beside B on x, D at
    /// x 3, E and F at z 1 beside A and C, G at z 2 and H at z -2. Every top but G's is a bomb, so are the fronts of
    /// A and B; B's back is Normal. An Arrow number gets the arrows listed (indices 0..3).</summary>
    Surface Square(FaceState state, string arrows, Action extra = null)
    {
        Build(() =>
        {
            Box("A", -1);
            Box("B", 0);
            Box("C", 1);
            Box("D", 3);
            Box("E", -1, 0, 1);
            Box("F", 1, 0, 1);
            Box("G", 0, 0, 2);
            Box("H", 0, 0, -2);
            foreach (string box in new[] { "A", "C", "D", "E", "F", "H" })
            {
                Face(box, "top", FaceState.Bomb);
            }
            Face("G", "top", FaceState.Normal);
            Face("A", "front", FaceState.Bomb);
            Face("B", "front", FaceState.Bomb);
            Face("B", "back", FaceState.Normal);
            Face("B", "top", state);
            if (extra != null)
            {
                extra();
            }
        });
        Surface face = faces["B.top"];
        foreach (char c in state == FaceState.Arrow ? arrows : "")
        {
            face.number.arrow[c - '0'].SetActive(true);
        }
        return face;
    }

    static void AssertCount(Surface face, int bombs, string counted)
    {
        face.GetBombNum();
        Assert.Equal(bombs, face.number.bombNum);
        string[] expected = counted.Split(' ', StringSplitOptions.RemoveEmptyEntries).OrderBy(n => n).ToArray();
        string[] actual = face.number.allSurface.Select(s => s.transform.parent.name + "." + s.name).OrderBy(n => n).ToArray();
        Assert.Equal(expected, actual);
    }

    // Tops: A, C on B's sides (orthogonal), E, F on its corners (diagonal); A's front is diagonal
    // round the edge, B's front and back orthogonal round it. Arrows 0..3 of B's top point to +z
    // (G), +x (C, D), -z (H), -x (A); D, G, H lie outside the 3x3 square.
    [Theory]
    [InlineData(FaceState.Normal, "", 6, "A.top C.top E.top F.top A.front B.front B.back")]
    [InlineData(FaceState.Bomb, "", 6, "A.top C.top E.top F.top A.front B.front B.back")]
    [InlineData(FaceState.Nook, "", 3, "E.top F.top A.front")]
    [InlineData(FaceState.Cross, "", 3, "A.top C.top B.front B.back")]
    [InlineData(FaceState.Arrow, "0", 0, "G.top")]
    [InlineData(FaceState.Arrow, "1", 2, "C.top D.top")]
    [InlineData(FaceState.Arrow, "2", 1, "H.top")]
    [InlineData(FaceState.Arrow, "3", 1, "A.top")]
    public void EachNumberKindCountsItsOwnNeighbours(FaceState state, string arrows, int bombs, string counted)
    {
        AssertCount(Square(state, arrows), bombs, counted);
    }

    // A's and E's tops are blue bombs; the rest are orange.
    [Theory]
    [InlineData(FaceState.Normal, FaceColor.Orange, 4, "C.top F.top A.front B.front B.back")]
    [InlineData(FaceState.Normal, FaceColor.Current, 6, "A.top C.top E.top F.top A.front B.front B.back")]
    [InlineData(FaceState.Nook, FaceColor.Orange, 2, "F.top A.front")]
    [InlineData(FaceState.Nook, FaceColor.Current, 3, "E.top F.top A.front")]
    [InlineData(FaceState.Cross, FaceColor.Orange, 2, "C.top B.front B.back")]
    [InlineData(FaceState.Cross, FaceColor.Current, 3, "A.top C.top B.front B.back")]
    [InlineData(FaceState.Arrow, FaceColor.Orange, 2, "C.top D.top")]
    [InlineData(FaceState.Arrow, FaceColor.Current, 3, "A.top C.top D.top")]
    public void OnlySameColourCountsUnlessTheNumberIsCurrent(FaceState state, FaceColor color, int bombs, string counted)
    {
        Surface face = Square(state, "13");
        face.faceColor = color;
        faces["A.top"].faceColor = FaceColor.Blue;
        faces["E.top"].faceColor = FaceColor.Blue;
        AssertCount(face, bombs, counted);
    }

    // Boxes sit on A and E, pressing their tops against the new boxes' bottoms; A's right is
    // pressed against B's left.
    [Theory]
    [InlineData(FaceState.Normal, 4, "C.top F.top A.front B.front B.back")]
    [InlineData(FaceState.Nook, 2, "F.top A.front")]
    [InlineData(FaceState.Cross, 2, "C.top B.front B.back")]
    [InlineData(FaceState.Arrow, 2, "C.top D.top")]
    public void FacesPressedBetweenTwoBoxesAreLeftOut(FaceState state, int bombs, string counted)
    {
        Surface face = Square(state, "13", () =>
        {
            Box("A2", -1, 1);
            Box("E2", -1, 1, 1);
            Face("A2", "bottom", FaceState.None);
            Face("E2", "bottom", FaceState.None);
            Face("A", "right", FaceState.Bomb);
            Face("B", "left", FaceState.None);
        });
        AssertCount(face, bombs, counted);
    }

    // A rayBox sits 0.2 under C's and F's tops; another sits 25 under A's, beyond the 20-unit ray.
    [Theory]
    [InlineData(FaceState.Normal, 4, "A.top E.top A.front B.front B.back")]
    [InlineData(FaceState.Nook, 2, "E.top A.front")]
    [InlineData(FaceState.Cross, 2, "A.top B.front B.back")]
    [InlineData(FaceState.Arrow, 2, "A.top D.top")]
    public void FacesWhoseInwardRayHitsARayBoxAreLeftOut(FaceState state, int bombs, string counted)
    {
        Surface face = Square(state, "13", () =>
        {
            Scenes.Make("rayBox", boxes["C"], 0, 0.3f, 0).AddComponent<BoxCollider>().size = Vector3.one * 0.2f;
            Scenes.Make("rayBox", boxes["F"], 0, 0.3f, 0).AddComponent<BoxCollider>().size = Vector3.one * 0.2f;
            Scenes.Make("rayBox", boxes["A"], 0, -25, 0).AddComponent<BoxCollider>();
        });
        AssertCount(face, bombs, counted);
    }

    /// <summary>Box B with its top open and its bottom as given, and box A beside it with a covered
    /// top of the given state, which B's top counts.</summary>
    BoxMrg Pair(FaceState neighbour, bool bottomOpen)
    {
        Build(() =>
        {
            Box("A", -1);
            Box("B", 0);
            Face("A", "top", neighbour);
            Face("B", "top", FaceState.Normal, true);
            Face("B", "bottom", FaceState.Normal, bottomOpen);
        });
        faces["B.top"].GetBombNum();
        Assert.Equal(new[] { faces["A.top"] }, faces["B.top"].number.allSurface);
        return boxes["B"].GetComponent<BoxMrg>();
    }

    [Fact]
    public void BoxIsNotDoneWhileOneOfItsFacesIsCovered()
    {
        BoxMrg box = Pair(FaceState.None, false);
        Assert.False(game.CheckBox(box));
        faces["B.bottom"].ChangeTurn(true);
        Assert.True(game.CheckBox(box));
    }

    [Fact]
    public void BoxIsNotDoneWhileANumberIsNotZero()
    {
        BoxMrg box = Pair(FaceState.Bomb, true);
        Assert.Equal(1, faces["B.top"].number.bombNum);
        // Found as TweenNarrow marks it: turned and no longer clickable, but not yet recounted.
        faces["A.top"].istrun = true;
        faces["A.top"].GetComponent<Collider>().enabled = false;
        Assert.False(game.CheckBox(box));
        faces["B.top"].GetBombNum();
        Assert.True(game.CheckBox(box));
    }

    [Fact]
    public void BoxIsNotDoneWhileAFaceItsNumberCountsIsCovered()
    {
        BoxMrg box = Pair(FaceState.Normal, true);
        Assert.False(game.CheckBox(box));
        faces["A.top"].ChangeTurn(true);
        Assert.True(game.CheckBox(box));
    }

    [Fact]
    public void BoxMarkedDestroyedIsNotDoneAgain()
    {
        BoxMrg box = Pair(FaceState.None, true);
        Assert.True(game.CheckBox(box));
        box.destroyed = true;
        Assert.False(game.CheckBox(box));
    }

    [Theory]
    [InlineData(false, 90f)]
    [InlineData(true, 180f)]
    public void ASceneRotTurnsTheSceneHalfRoundInsteadOfAQuarter(bool withSceneRot, float angle)
    {
        FilletBtn btn = null;
        Build(() =>
        {
            if (withSceneRot) root.GetComponent<LevelCtrl>().scenerot = root.gameObject.AddComponent<SceneRot>();
            game.gameObject.SetActive(false);
            GameObject fillet = Scenes.Make("FilletRight", null);
            fillet.SetActive(false);
            btn = fillet.AddComponent<FilletBtn>();
            btn.btnColor = fillet.AddComponent<MeshRenderer>();
        });
        GameRoot.Instance = game;
        LevelCtrl.Instance.Rotate(true, btn);
        Engine.Run(1f);
        Assert.Equal(angle, root.eulerAngles.y, 2);
        Assert.False(Data.isSceneRotating);
    }
}
