// Does Unity's part: the prefabs the scripts load from Resources, under the same paths. Sounds carry
// no clips and the art is blank: missing art is a blank placeholder.
using UnityEngine;

/// <summary>
/// Registers with Engine one factory per prefab path that the game loads from Resources. Each
/// factory builds a bare object with only the components and fields the scripts reach for. Program
/// calls Register before it loads the boot scene. The overlay panels start fully transparent, and
/// each sound is an empty AudioSource under Prefabs/Sounds.
/// </summary>
static class Prefabs
{
    public static void Register()
    {
        Engine.AddPrefab("Prefabs/Scene/SceneCut", () =>
        {
            GameObject go = new GameObject("SceneCut");
            SceneCut cut = go.AddComponent<SceneCut>();
            cut.panelBG = Scenes.Sprite("panelBG", go);
            // Alpha 0, so the cut panel starts invisible.
            cut.panelBG.color = new Color(0, 0, 0, 0);
            cut.startTime = 0.5f;
            cut.waitTime = 0.3f;
            cut.finishTime = 0.8f;
            return go;
        });
        Engine.AddPrefab("Prefabs/Scene/SceneWin", () =>
        {
            GameObject go = new GameObject("SceneWin");
            go.AddComponent<SceneWin>();
            // The true argument gives the win panel a collider; it starts as transparent white.
            Scenes.Sprite("panelBG", go, true).color = new Color(1, 1, 1, 0);
            return go;
        });
        Engine.AddPrefab("Prefabs/Scene/SceneFail", () =>
        {
            GameObject go = new GameObject("SceneFail");
            SceneFail fail = go.AddComponent<SceneFail>();
            fail.panelBG = Scenes.Sprite("panelBG", go);
            fail.panelBG.color = new Color(0, 0, 0, 0);
            fail.InTime = 1f;
            fail.OutTime = 1f;
            return go;
        });
        Engine.AddPrefab("Prefabs/Scene/UICourse", () =>
        {
            GameObject go = new GameObject("UICourse");
            UICourse course = go.AddComponent<UICourse>();
            course.mouse = Scenes.Make("mouse", go.transform).AddComponent<UITexture>();
            course.mouseMain = Scenes.Make("mouseMain", go.transform).AddComponent<UITexture>();
            course.mouseBtn = Scenes.Make("mouseBtn", go.transform).AddComponent<UITexture>();
            // All three course textures start hidden at alpha 0.
            course.mouse.alpha = course.mouseMain.alpha = course.mouseBtn.alpha = 0;
            return go;
        });
        Engine.AddPrefab("Prefabs/Scene/UITip1", () => new GameObject("UITip1"));
        Engine.AddPrefab("Prefabs/Scene/UITip2", () => new GameObject("UITip2"));
        Engine.AddPrefab("Effect/spread", () =>
        {
            GameObject go = new GameObject("spread");
            Spread spread = go.AddComponent<Spread>();
            spread.ps = go.AddComponent<ParticleSystem>();
            spread.child = Scenes.Make("child", go.transform).AddComponent<ParticleSystem>();
            return go;
        });
        Sound("Wrong");
        AudioSource win = Sound("Win");
        // The Win object's WinCtrl is handed that object's own AudioSource.
        win.gameObject.AddComponent<WinCtrl>().win = win;
        // Eight types of four key sounds make 32 paths, Keys/Type1/1 through Keys/Type8/4, and
        // seven rotation sounds follow.
        for (int type = 1; type <= 8; type++)
            for (int i = 1; i <= 4; i++) Sound("Keys/Type" + type + "/" + i);
        for (int i = 1; i <= 7; i++) Sound("ModelRot/" + i);
    }

    static AudioSource Sound(string name)
    {
        // The factory lambda captures this local and assigns it when it builds the object, which
        // is how the caller receives the AudioSource.
        AudioSource source = null;
        Engine.AddPrefab("Prefabs/Sounds/" + name, () =>
        {
            GameObject go = new GameObject(name);
            source = go.AddComponent<AudioSource>();
            return go;
        });
        return source;
    }
}
