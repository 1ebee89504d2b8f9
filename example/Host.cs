// The engine's part at run time: starts the game, runs frames of game time and turns typed
// commands into taps, clicks and contacts, then prints the screen. It computes no game result.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    public const float FrameTime = 0.02f;

    /// <summary>A fresh start: a new world with the scenes registered and the Loading scene open.</summary>
    public static void Start()
    {
        Engine.Reset();
        Scenes.Register();
        Engine.LoadScene("Loading");
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Engine.Frame(FrameTime);
    }

    static T Find<T>() where T : Component { return Engine.Components.OfType<T>().FirstOrDefault(c => c.gameObject.activeInHierarchy); }

    /// <summary>Runs one command line; false for quit.</summary>
    public static bool Run(string line)
    {
        var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        float Arg(int i, float otherwise) { return words.Length > i ? float.Parse(words[i], CultureInfo.InvariantCulture) : otherwise; }
        switch (words[0])
        {
            case "quit": return false;
            case "wait": Wait(Arg(1, 1)); break;
            case "tap":
                Engine.PressMouse(new Vector3(Arg(1, UnityEngine.Screen.width / 2f), Arg(2, UnityEngine.Screen.height / 2f)));
                Engine.Frame(FrameTime);
                break;
            case "hit": Hit(words[1]); break;
            case "offline": Application.internetReachability = NetworkReachability.NotReachable; break;
            case "online": Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
            case "click":
                Engine.Invoke(() => Click(words[1], (int)Arg(2, 0)));
                Engine.Frame(FrameTime);
                break;
            case "call":
                Engine.Invoke(() => Call(words[1]));
                Engine.Frame(FrameTime);
                break;
            default: Console.Error.WriteLine("Unknown command: " + line); break;
        }
        return true;
    }

    /// <summary>The physics reports that the newest live bullet touched the first active object with the tag.</summary>
    static void Hit(string tag)
    {
        var bullet = Engine.Components.OfType<Bullet>().LastOrDefault();
        var target = Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.CompareTag(tag));
        if (bullet == null || target == null)
        {
            Console.Error.WriteLine(bullet == null ? "No live bullet" : "Nothing tagged " + tag);
            return;
        }
        Engine.Contact(bullet.gameObject, target.GetComponent<Collider2D>());
        Engine.Frame(FrameTime);
    }

    static void Click(string button, int n)
    {
        var ui = UIManager.Instance;
        switch (button)
        {
            case "play": ui.PlayBttOnClick(); break;
            case "home": ui.HomeBttOnClick(); break;
            case "pause": ui.PauseBttOnClick(); break;
            case "resume": ui.ResumettOnClick(); break;
            case "rate": ui.RateBttOnClick(); break;
            case "gun": ui.SelectGunBttOnClick(); break;
            case "shop": ui.ShopBttOnClick(); break;
            case "share": ui.ShareBttOnClick(); break;
            case "video": ui.WatchVideoAdsBttOnClick(n); break;
            case "revive": ui.BuyRevice(); break;
            case "skin": Find<WeaponSkin>().ButtonOnClick(n); break;
            case "popup": Find<PanelPopUp>().BttClick(); break;
            case "next": Find<Tutorial>().NextStep(); break;
            case "closepopup": Find<PanelPopUp>().ClosePopUp(); break;
            case "closeskin": Find<WeaponSkin>().CloseWeaponSkin(); break;
            case "closeshop": Find<Shop>().CloseShop(); break;
            default: Console.Error.WriteLine("Unknown button: " + button); break;
        }
    }

    /// <summary>Calls that the game offers but wires to no button.</summary>
    static void Call(string name)
    {
        var facebook = LannoZo.s_lsFacebook;
        facebook.OnRequested = sent => Console.WriteLine("Facebook request answered: " + sent);
        switch (name)
        {
            case "login": facebook.CallFBLogin(); break;
            case "publishlogin": facebook.CallFBLoginForPublish(); break;
            case "logout": facebook.CallFBLogout(); break;
            case "invite": facebook.CallRequest(); break;
            case "invite-users": facebook.CallRequestAppUsers(); break;
            case "invite-nonusers": facebook.CallRequestAppNonUsers(); break;
            case "config": Singleton<LannoZo>.Instance.ShowConfigTest(); break;
            case "hidebanner": Singleton<LannoZo>.Instance.HideAdsBanner(); break;
            case "videostate": Singleton<LannoZo>.Instance.AddCallBackVideoLoadState(loaded => Console.WriteLine("Video loaded: " + loaded)); break;
            case "startspawn": Find<SpawnOpponent>().StartSpawn(); break;
            case "stopspawn": Find<SpawnOpponent>().StopSpawn(); break;
            default: Console.Error.WriteLine("Unknown call: " + name); break;
        }
    }

    /// <summary>What a player sees: the open panels with their animator state and contents, and the world's objects that hold what is drawn or hit.</summary>
    public static string Screen()
    {
        var text = new StringBuilder();
        text.AppendFormat(CultureInfo.InvariantCulture, "== {0} scene, {1:F2}s\n", Engine.ActiveScene, Time.time);
        foreach (var root in Engine.Objects.Where(o => o.transform.parent == null && o.activeInHierarchy))
        {
            if (root.GetComponent<LoadingEffect>() != null || root.name == "Canvas")
                for (int i = 0; i < root.transform.childCount; i++) Describe(root.transform.GetChild(i).gameObject, text);
            else if (Engine.Components.Any(c => (c is SpriteRenderer || c is ParticleSystem || c is Collider2D || c is PointEffect || c is CameraShake) && IsUnder(c.transform, root.transform)))
                Describe(root, text, world: true);
        }
        return text.ToString();
    }

    static bool IsUnder(Transform t, Transform root) { return t == root || (t.parent != null && IsUnder(t.parent, root)); }

    static void Describe(GameObject go, StringBuilder text, bool world = false)
    {
        if (!go.activeInHierarchy) return;
        var animator = go.GetComponent<Animator>();
        text.Append(go.name).Append(animator != null && animator.CurrentState != null ? " [" + animator.CurrentState + "]" : "").Append(':');
        if (world) Place(go.transform, true, text);
        foreach (var c in Engine.Components.Where(c => c.gameObject.activeInHierarchy && IsUnder(c.transform, go.transform)))
        {
            if (c is Animator row && row.name == "Bullets")
                text.Append(" bullets ").Append(new string(Enumerable.Range(0, row.transform.childCount)
                    .Select(i => row.transform.GetChild(i).GetComponent<Image>().sprite?.name == "Bullet" ? '|' : '.').ToArray()));
            else if (c is Text t) text.Append(" \"").Append(t.text).Append('"');
            else if (c is Image image && image.sprite != null && !image.transform.parent.name.Equals("Bullets")) text.Append(' ').Append(image.name).Append('=').Append(image.sprite.name);
            else if (c is Image bar && bar.name == "Bar") text.AppendFormat(CultureInfo.InvariantCulture, " bar {0:0}%", bar.fillAmount * 100);
            else if (c is Canvas canvas) text.Append(" order ").Append(canvas.sortingOrder);
            else if (c is Player player) text.Append(" gun=").Append(player.GetComponent<SpriteRenderer>().sprite?.name);
        }
        text.Append('\n');
    }

    /// <summary>A world object's position, then each active object under it by name; rotation, scale and sprite colour where not the defaults.</summary>
    static void Place(Transform t, bool root, StringBuilder text)
    {
        if (!root) text.Append(' ').Append(t.name);
        Show(text, "at", root ? t.position : t.localPosition, root ? null : Vector3.zero.ToString());
        Show(text, "rot", t.localEulerAngles, Vector3.zero.ToString());
        Show(text, "scale", t.localScale, Vector3.one.ToString());
        var sprite = t.GetComponent<SpriteRenderer>();
        if (sprite != null && sprite.color != Color.white) text.Append(' ').Append(sprite.color);
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf) Place(t.GetChild(i), false, text);
    }

    static void Show(StringBuilder text, string what, Vector3 value, string otherwise)
    {
        if (value.ToString() != otherwise) text.Append(' ').Append(what).Append(' ').Append(value);
    }
}
