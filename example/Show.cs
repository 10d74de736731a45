// Does Unity's part: `show` prints the state a player would see, compactly.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Prints one text snapshot of the game. It covers the level and Data flags, the UI's bomb counter
/// and dots, each puzzle face, the listed models and buttons, and the last level's letters. It also
/// covers the camera and lights, open overlays and settings, prefs, and the sounds played since the
/// previous print. Values stored as texture offsets are turned back into indices by matching them
/// to the nearest entry of Data's tables. Lookups go through Program.Find, so names resolve the
/// same way they do for commands.
/// </summary>
static class Show
{
    /// <summary>
    /// Builds the slash-joined path from the root down, e.g. GameRoot/GameBox/BoxA; Program.Find
    /// matches names against it.
    /// </summary>
    public static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

    /// <summary>
    /// Returns the index of the table entry closest to value. A tie keeps the earlier index, and an
    /// empty or one-entry table gives 0. For the table {0, 0.1, 0.2} and the value 0.12, index 1
    /// wins.
    /// </summary>
    static int Nearest(List<float> table, float value)
    {
        int best = 0;
        for (int i = 1; i < table.Count; i++)
            if (Math.Abs(table[i] - value) < Math.Abs(table[best] - value)) best = i;
        return best;
    }

    /// <summary>
    /// Adding 0.0 turns a rounded -0 into 0, so a value like -0.001 prints as 0, not -0.
    /// </summary>
    static string V(Vector3 v) { return string.Format("({0}, {1}, {2})", Math.Round(v.x, 2) + 0.0, Math.Round(v.y, 2) + 0.0, Math.Round(v.z, 2) + 0.0); }

    static string Light(string name, Light light)
    {
        // A missing light adds nothing, so the camera line simply omits it.
        return light == null ? "" : " " + name + (light.enabled ? string.Format(" on range {0:0.#} intensity {1:0.##}", light.range, light.intensity) : " off");
    }

    public static void Print()
    {
        Console.WriteLine("level {0} current={1} highest={2}", SceneManager.GetActiveScene().buildIndex, Data.currentLevel, Data.hightLevel);
        UIMrg ui = UIMrg.Instance;
        Console.WriteLine("flags isOpen={0} mouseDisable={1} mode={2} icon={3} isFree={4} isWin={5} isFail={6}", Data.isOpen, Data.mouseDisable,
            Data.ClickMode ? "left" : "right", ui != null && ui.clickLeft.gameObject.activeSelf ? "left" : "right", Data.isFree, Data.isWin, Data.isFail);
        if (ui != null)
        {
            // Dots scaled to almost nothing on x count as hidden and are left out.
            int dots = ui.grid.GetComponentsInChildren<UISprite>().Count(d => d.transform.localScale.x > 0.001f);
            Console.WriteLine("bombs {0}{1} dots {2}", Nearest(Data.OffsetY, ui.num1.material.GetTextureOffset("_MainTex").y),
                Nearest(Data.OffsetY, ui.num2.material.GetTextureOffset("_MainTex").y), dots);
        }
        GameObject gameBox = Program.Find("GameRoot/GameBox");
        if (gameBox != null)
        {
            foreach (Surface face in gameBox.GetComponentsInChildren<Surface>())
            {
                if (face.faceState == FaceState.None) continue;
                // Unturned faces print hidden and turned bombs print found. Other turned faces
                // print the digit index recovered from the number's x texture offset.
                string state = !face.istrun ? "hidden" : face.faceState == FaceState.Bomb ? "found"
                    : "open " + Nearest(Data.OffsetX, face.number.mesh.material.GetTextureOffset("_MainTex").x);
                Color c = face.mesh.material.color, o = face.originalColor;
                // A hidden face counts as lit when its colour differs from its original by more
                // than 0.01, summed over r, g and b.
                bool lit = !face.istrun && Math.Abs(c.r - o.r) + Math.Abs(c.g - o.g) + Math.Abs(c.b - o.b) > 0.01f;
                Console.WriteLine("face {0}/{1} {2}{3} {4}{5}", face.transform.parent.name, face.name, face.faceState,
                    face.faceColor == FaceColor.Orange ? "" : " " + face.faceColor, state, lit ? " lit" : "");
            }
            Console.WriteLine("boxes " + string.Join(" ", gameBox.GetComponentsInChildren<BoxMrg>().Select(b => b.name)));
            // Only children whose names begin with lowercase model, such as boxModel1/model1.
            Console.WriteLine("keys " + string.Join(" ", gameBox.GetComponentsInChildren<Transform>().Where(t => t.name.StartsWith("model"))
                .Select(t => t.parent.name + "/" + t.name)));
        }
        foreach (string name in Scenes.Models)
        {
            GameObject model = Program.Find(name);
            if (model != null) Console.WriteLine("model {0} pos {1} rot {2}", name, V(model.transform.position), V(model.transform.eulerAngles));
        }
        foreach (string name in Scenes.Buttons)
        {
            GameObject button = Program.Find(name);
            if (button != null) Console.WriteLine("button {0} color {1}", name, button.GetComponent<Renderer>().material.GetColor("_Color"));
        }
        GameObject lastModel = Program.Find("LastModel");
        if (lastModel != null)
        {
            LastLevel last = lastModel.GetComponent<LastLevel>();
            // wordDic is non-public, so it is read by reflection. Each tile's letter is the key
            // whose value lies nearest the tile's y texture offset.
            var letters = (Dictionary<string, float>)typeof(LastLevel).GetField("wordDic", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(last);
            Func<List<MeshRenderer>, string> word = tiles => string.Concat(tiles.Select(t =>
                letters.OrderBy(l => Math.Abs(l.Value - t.material.GetTextureOffset("_MainTex").y)).First().Key));
            Console.WriteLine("letters top {0} side {1}", word(last.topMeshItem), word(last.sideMeshItem));
        }
        if (Data.mainCamera != null)
            Console.WriteLine("camera size {0:0.##}{1}{2}", Data.mainCamera.orthographicSize, Light("mistakeLight", Data.mistakeLight), Light("winLight", Data.winLight));
        if (ui != null)
        {
            List<string> up = new List<string>();
            if (ui.AwakeCut != null) up.Add("cover");
            if (ui.optionGroup.activeSelf) up.Add("settings");
            if (ui.uiFinger != null && ui.uiFinger.activeSelf) up.Add("finger");
            if (ui.dotBG.activeSelf) up.Add("dotBG");
            // Instantiated prefabs carry the (Clone) suffix, so finding one means that overlay is
            // in the scene.
            foreach (string overlay in new[] { "UICourse", "UITip1", "UITip2", "SceneWin", "SceneFail", "SceneCut" })
                if (Program.Find(overlay + "(Clone)") != null) up.Add(overlay);
            if (Program.Find("spread(Clone)")?.GetComponent<ParticleSystem>().isPlaying == true) up.Add("spread");
            Console.WriteLine("overlays " + (up.Count == 0 ? "none" : string.Join(" ", up)));
            Console.WriteLine("panel alpha {0:0.##} bombGroup y {1:0.#} changeClick y {2:0.#}", ui.optionGroup.GetComponent<UIPanel>().alpha,
                ui.bombGroup.transform.localPosition.y, ui.changeClick.transform.localPosition.y);
            if (ui.optionGroup.activeSelf)
                Console.WriteLine("icons " + string.Concat(ui.levelIcon.Select(i => i.alpha == 1f ? '*' : i.GetComponent<Collider>().enabled ? 'o' : '.')));
            // mode1 if its group is active, else mode2; the mouse alpha printed comes from that
            // group's sprite.
            string mode = ui.mouseBtn.transform.Find("mode1").gameObject.activeSelf ? "mode1" : "mode2";
            SoundMgr sound = SoundMgr.Instance;
            Console.WriteLine("voice {0} music {1} effects {2} mouse {3} alpha {4:0.###} (mouseState {5}){6}", ui.voiceBtn.GetComponent<UISprite>().spriteName,
                sound.bgm.mute ? "off" : "on", sound.isMute ? "off" : "on", mode, ui.mouseBtn.transform.Find(mode + "/mouse").GetComponent<UISprite>().alpha,
                ui.mouseState, sound.winSource != null ? string.Format(" win volume {0:0.##}", sound.winSource.volume) : "");
        }
        Console.WriteLine("prefs " + string.Join(" ", Engine.Prefs.Select(p => p.Key + "=" + p.Value)));
        Console.WriteLine("sounds " + (Engine.Played.Count == 0 ? "none" : string.Join(" ", Engine.Played)));
        // Cleared after printing, so each show lists only the sounds played since the previous
        // one.
        Engine.Played.Clear();
    }
}
