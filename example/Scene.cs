// The example host's scene and prefabs, built in code as the Unity scene and prefab files would
// hold them: each prefab root holds the components that the scripts take from it, and the fields
// that a prefab wires point at child objects named after the field.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    static bool built;

    /// <summary>Resets the engine and loads the scene: the canvas with its managers and the SDK object.</summary>
    public static void Load(RuntimePlatform platform, SystemLanguage language, int seed)
    {
        Player.Reset();
        UnityEngine.Random.InitState(seed);
        Application.platform = platform;
        Application.systemLanguage = language;
        if (!built) BuildPrefabs();
        built = true;
        var canvas = new GameObject("Canvas");
        canvas.transform.localScale = Vector3.one * 0.01f;
        canvas.AddComponent<PrefabManager>();
        canvas.AddComponent<SpriteManager>();
        canvas.AddComponent<MyCanvas>();
        var sdk = new GameObject("SDK");
        foreach (Type t in new[] { typeof(TJSDK), typeof(TJVungle), typeof(TJFacebook), typeof(TJFacebookAD), typeof(TJGooglePlay),
                                   typeof(TJHomeWatcherReceiver), typeof(TJAppsFlyer), typeof(TJBatmobi), typeof(TJBusinessReceiver), typeof(Umeng.UmengManager) })
            sdk.AddComponent(t);
    }

    /// <summary>A registered prefab holding these components, in this order.</summary>
    static GameObject Prefab(string path, params Type[] types)
    {
        GameObject go = Player.RegisterPrefab(path, new GameObject(path.Split('/').Last()));
        foreach (Type t in types) Fill(go.AddComponent(t));
        return go;
    }

    /// <summary>A child object holding these components, in this order.</summary>
    static GameObject Child(Component parent, string name, params Type[] types)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        foreach (Type t in types) Fill(go.AddComponent(t));
        return go;
    }

    /// <summary>Points each unset object field at the object's own component of that type, else at a new child named after the field.</summary>
    static Component Fill(Component c, params string[] leaveUnset)
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type ft = f.FieldType;
            if (f.GetValue(c) != null || leaveUnset.Contains(f.Name) || (ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft))) continue;
            Component own = typeof(Transform).IsAssignableFrom(ft) ? null : c.gameObject.GetComponent(ft);
            if (own != null) { f.SetValue(c, own); continue; }
            GameObject child = Child(c, f.Name, ft == typeof(GameObject) ? new[] { typeof(Image) } : new Type[0]);
            f.SetValue(c, ft == typeof(GameObject) ? child : typeof(Transform).IsAssignableFrom(ft) ? child.transform : (object)Fill(child.AddComponent(ft)));
        }
        return c;
    }

    static Sprite Sprite(string path) => Resources.Load<Sprite>(path);

    static void Label(Component parent, string name, string text, params string[] formats)
    {
        GameObject go = Child(parent, name, typeof(Text));
        go.GetComponent<Text>().text = text;
        go.AddComponent<LanguageTextItem>().formats = formats;
    }

    static ColliderMessage Collider(Component parent, string name, float y, bool trigger)
    {
        GameObject go = Child(parent, name, typeof(BoxCollider2D), typeof(ColliderMessage));
        go.transform.localPosition = new Vector3(0, y, 0);
        go.GetComponent<BoxCollider2D>().isTrigger = trigger;
        return go.GetComponent<ColliderMessage>();
    }

    static void BuildPrefabs()
    {
        // Views.
        GameObject menu = Prefab("View/MainMenuView", typeof(MainMenuView));
        Label(menu.GetComponent<MainMenuView>().tapInfo, "tapText", "TAP TO START");
        Label(menu.GetComponent<MainMenuView>().rewardGO.transform, "rewardText", "FREE {0} COINS", "20");
        GameObject monster = Child(menu.transform, "monster", typeof(Image));
        monster.AddComponent<MonsterAnim>().anims = new[] { Sprite("Monster/1/1"), Sprite("Monster/1/2") };
        Fill(monster.GetComponent<MonsterAnim>());
        Prefab("View/GamePauseView", typeof(GamePauseView));
        Prefab("View/GamePauseView2", typeof(GamePauseView2));
        Prefab("View/GameReliveView", typeof(GameReliveView));
        Prefab("View/GameSettlementView", typeof(GameSettlementView));
        Prefab("View/GameSettlementView2", typeof(GameSettlementView2));
        Prefab("View/ConfirmAd2BallView", typeof(ConfirmAd2BallView));
        GameObject shop = Prefab("View/ShopView", typeof(ShopView));
        shop.GetComponent<ShopView>().themeItems = Enumerable.Range(0, 10).Select(i =>
        {
            var item = Child(shop.transform, "theme" + i, typeof(ShopThemeItem)).GetComponent<ShopThemeItem>();
            item.index = i;
            item.price = 20 * i;
            return item;
        }).ToArray();
        Prefab("ViewTransition", typeof(CanvasGroup), typeof(Image), typeof(ViewTransition));
        Prefab("ProtectImage", typeof(Image), typeof(ProtectImage));

        // Paddle mode: the game view holds the controller, its board, walls, zones and triggers.
        GameObject view = Prefab("View/GameView", typeof(GameView));
        GameControl gc = Child(view.transform, "game").AddComponent<GameControl>();
        gc.sceneContent = Child(gc, "sceneContent").transform;
        GameObject board = Child(gc.sceneContent, "board", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Image), typeof(Board));
        board.transform.localPosition = new Vector3(0, -460, 0);
        board.GetComponent<Rigidbody2D>().gravityScale = 0;
        gc.board = board.GetComponent<Board>();
        Collider(board.transform, "top", 10, false).onCollisionEnter2D.AddListener(gc.board.OnTopCollisionEnter);
        Collider(board.transform, "bottom", -10, false).onCollisionEnter2D.AddListener(gc.board.OnBottomCollisionEnter);
        gc.bottomWall = Child(gc, "bottomWall", typeof(BoxCollider2D), typeof(Image));
        gc.bottomWall.transform.localPosition = new Vector3(0, -560, 0);
        gc.bottomWall.SetActive(false);
        ColliderMessage slow = Collider(gc.transform, "slowZone", 0, true);
        slow.onTriggerEnter2D.AddListener(gc.OnSlowZoneTrigger);
        slow.onTriggerExit2D.AddListener(gc.OnSlowZoneTrigger);
        gc.slowZone = slow.gameObject;
        gc.slowZone.SetActive(false);
        Collider(gc.transform, "outTrigger", -700, true).onTriggerEnter2D.AddListener(gc.OnOutTrigger);
        Collider(gc.transform, "bottomTrigger", -620, true).onTriggerEnter2D.AddListener(gc.OnBottomTrigger);
        Fill(gc, "lastBox");
        Prefab("box", typeof(BoxCollider2D), typeof(Image), typeof(Box));
        foreach (Ball.BallType bt in new[] { Ball.BallType.Normal, Ball.BallType.Missile, Ball.BallType.BottomWall, Ball.BallType.FloatBoard,
                                             Ball.BallType.SlowZone, Ball.BallType.Enlarge, Ball.BallType.Power })
            Prefab("Ball" + bt, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Image), typeof(Ball)).GetComponent<Ball>().ballType = bt;
        Prefab("burning", typeof(Image));
        Prefab("Boom", typeof(Image));
        Prefab("bullet", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Image)).GetComponent<Rigidbody2D>().gravityScale = -1;
        Prefab("FloatBoard", typeof(BoxCollider2D), typeof(Image), typeof(FloatBoard));
        Prefab("SkillTag", typeof(SkillTag));

        // Shooting mode: the game view holds the controller, its contents and the bottom.
        GameObject view2 = Prefab("View/GameView2", typeof(GameView2));
        GameControl2 gc2 = Child(view2.transform, "game", typeof(GameControl2)).GetComponent<GameControl2>();
        gc2.flashImage.color = Color.clear;
        gc2.flashImage.gameObject.SetActive(false);
        gc2.shotPointer.gameObject.AddComponent<Image>();
        gc2.shotPointer.gameObject.SetActive(false);
        Collider(gc2.transform, "bottom", -420, false).onCollisionEnter2D.AddListener(gc2.OnBallBottomTrigger);
        Child(gc2, "guide", typeof(Image), typeof(NewPlayControl));
        Prefab("Ball2", typeof(Image), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Ball2));
        Box2 box2 = Prefab("Box2", typeof(BoxCollider2D), typeof(Image), typeof(Box2)).GetComponent<Box2>();
        box2.DiedEffect.SetActive(false);
        box2.AnimFrame = 4;
        box2.ShakeTime = 0.3f;
        box2.ShakeStrength = 8;
        box2.ShakeVibrato = 10;
        box2.ShakeRamdomness = 90;
        box2.Curve = AnimationCurve.Linear(0, 0, 1, 1);
        Prefab("Box2Boom", typeof(Image), typeof(MonsterDied)).GetComponent<MonsterDied>().BoomAnim = new[] { Sprite("Monster/1/1"), Sprite("Monster/1/2") };
        Prefab("TempBall", typeof(Image), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(TempBall));
        foreach (Prop.PropType pt in new[] { Prop.PropType.Ball, Prop.PropType.Coin })
        {
            GameObject prop = Prefab("Prop" + pt, typeof(Image), typeof(CircleCollider2D), typeof(Prop));
            prop.GetComponent<CircleCollider2D>().isTrigger = true;
            prop.GetComponent<Prop>().type = pt;
        }
        Prefab("PointerCenter", typeof(Image));
        foreach (string tag in new[] { "AddBallTag", "EvaluateTag", "ComboTag" })
            Prefab(tag, typeof(CanvasGroup), typeof(AddBallTag));
    }
}
