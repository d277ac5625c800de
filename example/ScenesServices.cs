// The scene pieces for ads, purchases and the network check, and the menu backdrop with its lightning,
// scrolling background and touch-through title.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The start menu's services: the start-of-game ad and its no-connection panel, the store with
    /// its buttons, and the platform objects (Game Center on iOS, GCAManager on Android).</summary>
    static void MenuServices(Transform canvas)
    {
        var ads = UiImage("UnityAds", canvas, Color.black);
        ads.enabled = false;
        ads.gameObject.Add<UnityAds>(u => u.StartOfGame = true);
        var noConnection = Make("NoConnectionFound", new Vector3(0, 2000, 0), canvas).AddComponent<NoConnectionFound>();
        UiButton("OkButton", noConnection.transform, noConnection.OkButonPressed);

        var store = Make("Store", Vector3.zero);
        var iap = store.AddComponent<AndroidIAP>();
        var shopping = store.AddComponent<AndroidShopping>();
        store.AddComponent<InAppPurchase>();
        UiButton("NoAdsButton", canvas, shopping.BuyNoAds);
        UiButton("RestoreButton", canvas, iap.RestorePurchases);

        var gameCenter = Make("GameCenter", Vector3.zero, canvas);
        gameCenter.AddComponent<MyGameCenter>();
        var android = Make("GCAManager", Vector3.zero, canvas);
        android.AddComponent<GCAManager>();
        Make("PlatformCheck", Vector3.zero).Add<PlatformCheck>(p => { p.IOS_OBJECT = gameCenter; p.ANDROID_OBJECT = android; });
    }

    /// <summary>A menu backdrop: the camera over a night sky that lightning flashes, clouds that drift
    /// left and wrap when out of view, ground pieces (20 wide) that scroll and wrap, and the title panel
    /// whose animation calls the lightning; the title logo takes taps only on its opaque pixels (left
    /// half clear, right half opaque) and keeps its place among the canvas children.</summary>
    public static void Backdrop()
    {
        Managers("MenuMusic");
        Make("Main Camera", new Vector3(0, 0, -10), null, "MainCamera").Add<Camera>(c => c.orthographicSize = 5.76f);
        var sky = Make("Sky", Vector3.zero);
        sky.Draw("NightSky", 20.48f, 11.52f);
        var flash = sky.Add<BackgroundFlash>(b => b.lightingFx = Clip("Thunder"));
        for (int i = 0; i < 2; i++)
        {
            var cloud = Make("Clouds" + i, new Vector3(i * 14.22f, 3, 0));
            cloud.Draw("Clouds", 14.22f, 3);
            cloud.Add<BackGroundScript>(b => b.ScrollSpeed = 2);
            var ground = Make("Ground" + i, new Vector3(i * 20, -5, 0));
            ground.Box(20, 1);
            ground.Add<BackGroundScript>(b => b.ScrollSpeed = 4);
            ground.AddComponent<RepeatingBackground>();
            Make("GroundArt", ground.transform.position, ground.transform).Draw("Ground", 20, 1);
        }

        var canvas = Make("Canvas", Vector3.zero).transform;
        UiImage("Fog", canvas, Color.white);
        var panel = UiImage("TitlePanel", canvas, Color.clear).gameObject;
        panel.Add<MoveUIPanel>(m => m.BackGround = flash);
        var texture = new Texture2D(8, 4);
        for (int x = 0; x < 4; x++)
            for (int y = 0; y < 4; y++) texture.SetPixel(x, y, Color.clear);
        var logo = UiImage("TitleLogo", panel.transform, Color.white);
        logo.sprite = Sprite.Create(texture, new Rect(0, 0, 8, 4), new Vector2(0.5f, 0.5f));
        logo.rectTransform.sizeDelta = new Vector2(200, 100);
        logo.gameObject.AddComponent<AlphaRaycastFilter>();
        UiText("Subtitle", panel.transform, "Press start");
        panel.Add<TransformGetSiblingIndex>(t => t.m_IndexNumber = 0);
    }
}
