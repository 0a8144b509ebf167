/*
 * Builds the game's scenes in code. Register sets the screen size and a font resource, and
 * registers builders for "AngerStick" and "Backscreen" with Host. The AngerStick builder creates
 * the camera, bounds, backgrounds, the six touch buttons, the player with its children, the UI
 * bars and texts, ButtonAction with its music, and forty enemies. It also wires the references
 * that the scripts read. Object names matter: scripts and Program find "Player", "ButtonAction"
 * and "fadeOut" by name, and EnemyControl reacts to collider names containing "Bullet", "rocket",
 * "thunder", "fire" or "Line". Small helpers create objects, assets, boxes, animators, bars,
 * bullets and movers.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of the two scenes the game loads, built as the editor would have saved them:
/// "AngerStick" (build index 0) and "Backscreen" (index 1). Art, sounds and the font are blank
/// placeholders: named objects with no content.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // The screen size is set before any scene is built.
        Screen.width = 1280;
        Screen.height = 720;
        Host.resources["Fonts/BradBunR"] = Asset<Font>("BradBunR");
        // AngerStick is passed as a method, so it is not run here; Host can call it when the scene
        // is loaded.
        Host.AddScene("AngerStick", AngerStick);
        Host.AddScene("Backscreen", () => Add<BackScreenScript>(new GameObject("BackScreen")));
    }

    static void AngerStick()
    {
        // The "MainCamera" tag plus a Camera component is what Camera.main looks up.
        GameObject camera = Make("Main Camera", 0, 3);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // This object sits 6 to the left of the camera and is parented so it moves with the
        // camera; its trigger box is 4 wide and 20 tall.
        GameObject minBoundCamera = Make("MinBoundCamera", -6, 3);
        minBoundCamera.transform.parent = camera.transform;
        Box(minBoundCamera, 0, 0, 4, 20, true);
        GameObject maxCamera = Make("ColliderMaxCamera", 9, 3);
        maxCamera.transform.parent = camera.transform;
        Box(maxCamera, 0, 0, 1, 20, true);
        // This is the only wide solid box: 1000 by 2 centred at (100, -1), spanning y -2 to 0. The
        // player's box spans y 0 to 1.6, so the vertical overlap test 0 < 0 fails and it never
        // blocks walking.
        Box(Make("BGCollider", 100, -1), 0, 0, 1000, 2, false);
        SpriteRenderer[] bg = { Make("bg1", 0, 3).AddComponent<SpriteRenderer>(), Make("bg2", 0, 3).AddComponent<SpriteRenderer>(),
            Make("bg3", 0, 3).AddComponent<SpriteRenderer>() };
        GameObject fadeOut = Make("fadeOut", 0, 3);
        fadeOut.AddComponent<SpriteRenderer>();
        Add<Fade>(fadeOut);
        // These are named like Program's button keys so Press can select them with
        // GameObject.Find.
        foreach (string button in new[] { "Left", "Right", "Punch", "Kick", "Jump", "Power" })
            Make(button, 0, 0);

        GameObject player = Make("Player", 0, 0);
        PlayerAction action = Add<PlayerAction>(player);
        player.AddComponent<CharacterController2D>();
        // The format is described at Animate; Idle comes first, so it is the entry state.
        Animate(player, "Idle 1 loop, Run 0.6 loop, hit1 hit2 hit3 hit4 hit5 hit6 kick1 kick2 kick3 kick4 kick5 kick6 0.3, "
            + "sword1 sword2 sword3 0.6, hammer1 hammer2 hammer3 rolekick kickfly hitfly 0.5, smallgun 0.2, bomb 0.4, "
            + "power 2, thunder 1.5, FireKick 1, Head Stomach 0.4, Floor 0.8, PlayerDie 1");
        // The box is offset 0.8 up with height 1.6, so its bottom sits on the ground line y = 0.
        Box(player, 0, 0.8f, 1.2f, 1.6f, true);
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<AudioSource>();
        GameObject sword = Make("sword", 0.4f, 0.6f);
        sword.transform.parent = player.transform;
        sword.AddComponent<SpriteRenderer>();
        sword.AddComponent<TrailRenderer>();
        GameObject line = Make("Line", 0.5f, 0.8f);
        line.transform.parent = player.transform;
        LineScript beam = Add<LineScript>(line);
        line.AddComponent<LineRenderer>();
        line.AddComponent<AudioSource>().clip = Asset<AudioClip>("laser");
        // LineScript, PlayerAction and ButtonAction all share the same three background renderers.
        beam.bg1 = action.bg1 = bg[0];
        beam.bg2 = action.bg2 = bg[1];
        beam.bg3 = action.bg3 = bg[2];

        action.minBound = Make("MinBound", -10, 0);
        // This box is solid. Its right side is at x = -9.5, so a leftward move stops when the
        // player's left edge (x - 0.6) reaches it, at player x = -8.9.
        Box(action.minBound, 0, 0, 1, 20, false);
        action.colliderCamera = minBoundCamera;
        action.hitRate = 10;
        action.hitRateLight = 3;
        action.bloodHight = Prefab("bloodHight");
        action.bloodLow = Prefab("bloodLow");
        action.bloodDie = Prefab("bloodDie");
        action.bloodSword = Prefab("bloodSword");
        action.hitLight1 = Prefab("hitLight1");
        action.hitLight2 = Prefab("hitLight2");
        action.hitLight3 = Prefab("hitLight3");
        action.power = Prefab("power");
        action.glow = Prefab("glow");
        action.dustLeft = Prefab("dustLeft");
        action.dustRight = Prefab("dustRight");
        // Mover's y is the box offset: fire gets a 0.5 square at the centre, and each thunder gets
        // a box 0.5 wide and 8 tall, centred 2 below.
        action.fire = Mover<ThunderMove>("fire", 0, 0.5f, 0.5f);
        action.thunderGreen = Mover<ThunderMove>("thunderGreen", -2, 0.5f, 8);
        action.thunderRed = Mover<ThunderMove>("thunderRed", -2, 0.5f, 8);
        action.thunderYellow = Mover<ThunderMove>("thunderYellow", -2, 0.5f, 8);
        // The bars are 200, 150 and 40 wide, each 20 high.
        action.hpBlood = Bar("HpBlood", 200);
        action.manaPower = Bar("ManaPower", 150);
        action.punchPower = Bar("PunchPower", 40);
        action.goldCount = Make("GoldCount", 0, 0).AddComponent<Text>();
        action.energyPercent = Make("EnergyPercent", 0, 0).AddComponent<Text>();

        GameObject buttons = Make("ButtonAction", 0, 0);
        ButtonAction buttonAction = Add<ButtonAction>(buttons);
        AudioSource music = buttons.AddComponent<AudioSource>();
        music.clip = Asset<AudioClip>("backgroundMusic");
        music.loop = true;
        // Play records the clip, so the first show lists backgroundMusic among the sounds.
        music.Play();
        buttonAction.weaponImage = Make("WeaponImage", 0, 0).AddComponent<Image>();
        buttonAction.sword = sword;
        buttonAction.player = player;
        buttonAction.bulletSmall = Bullet("BulletSmall");
        buttonAction.bulletAK = Bullet("BulletAK");
        // The 15 sprites are named weapon0 to weapon14.
        buttonAction.weaponListImage = new Sprite[15];
        for (int i = 0; i < 15; i++)
            buttonAction.weaponListImage[i] = Asset<Sprite>("weapon" + i);
        buttonAction.weaponMaterial = new[] { Asset<Material>("trailBlue"), Asset<Material>("trailRed"), Asset<Material>("trailGreen"),
            Asset<Material>("trailYellow") };
        buttonAction.bg1 = bg[0];
        buttonAction.bg2 = bg[1];
        buttonAction.bg3 = bg[2];
        buttonAction.fadeOut = fadeOut;
        buttonAction.circle = Prefab("circle");
        buttonAction.rocketRed = Mover<Rocket>("rocketRed", 0.8f, 0.5f, 0.5f);
        buttonAction.rocketBlue = Mover<Rocket>("rocketBlue", 0.8f, 0.5f, 0.5f);
        camera.AddComponent<SmoothFollow>().target = player.transform;

        // Enemies along the ground, enough for 38 kills; trigger boxes, so they don't stop the player.
        for (int i = 0; i < 40; i++)
        {
            // Enemies are spaced 6 apart: Enemy0 at x 8 and Enemy39 at x 242.
            GameObject enemy = Make("Enemy" + i, 8 + 6 * i, 0);
            enemy.tag = "Enemy";
            Add<EnemyControl>(enemy);
            Animate(enemy, "Idle 1 loop, Run 0.6 loop, Head Stomach 0.4, Floor 0.8, GetUp 0.5, PlayerDie 1");
            Box(enemy, 0, 0.8f, 0.8f, 1.6f, true);
        }
    }

    static GameObject Make(string name, float x, float y)
    {
        GameObject g = new GameObject(name);
        g.transform.position = new Vector3(x, y, 0);
        return g;
    }

    static GameObject Prefab(string name)
    {
        return Host.Prefab(new GameObject(name));
    }

    static T Asset<T>(string name) where T : UnityEngine.Object, new()
    {
        T asset = new T();
        asset.name = name;
        return asset;
    }

    // Adds a script with a blank placeholder in every sound, texture and sprite field.
    static T Add<T>(GameObject g) where T : MonoBehaviour, new()
    {
        T script = g.AddComponent<T>();
        // GetFields sees only public fields, and only exact type matches are filled, so an
        // AudioClip[] field stays untouched; each filled asset is named after its field, replacing
        // any default.
        foreach (FieldInfo f in typeof(T).GetFields())
        {
            if (f.FieldType == typeof(AudioClip) || f.FieldType == typeof(Texture) || f.FieldType == typeof(Sprite))
            {
                UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(f.FieldType);
                asset.name = f.Name;
                f.SetValue(script, asset);
            }
        }
        return script;
    }

    static void Box(GameObject g, float x, float y, float width, float height, bool trigger)
    {
        BoxCollider2D box = g.AddComponent<BoxCollider2D>();
        // center is an offset from the object's position and is scaled with the object, as is
        // size.
        box.center = new Vector2(x, y);
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
    }

    // "name name ... length [loop], ...": the first state is the entry state.
    static void Animate(GameObject g, string states)
    {
        Animator animator = g.AddComponent<Animator>();
        // Each comma group lists state names followed by one length: "hit1 hit2 0.3" adds two
        // non-looping states of 0.3, and "Idle 1 loop" adds one looping state of 1.
        foreach (string group in states.Split(','))
        {
            string[] words = group.Trim().Split(' ');
            bool loop = words[words.Length - 1] == "loop";
            // last indexes the length word, which sits just before "loop" when that word is
            // present.
            int last = words.Length - (loop ? 2 : 1);
            for (int i = 0; i < last; i++)
                animator.AddState(words[i], float.Parse(words[last], System.Globalization.CultureInfo.InvariantCulture), loop);
        }
    }

    static GameObject Bar(string name, float width)
    {
        GameObject bar = Make(name, 0, 0);
        // Only the rect's width differs between bars.
        bar.AddComponent<RectTransform>().rect = new Rect(0, 0, width, 20);
        bar.AddComponent<Image>();
        return bar;
    }

    static GameObject Bullet(string name)
    {
        GameObject bullet = Prefab(name);
        BulletDestroyScript script = Add<BulletDestroyScript>(bullet);
        script.particleShot = Prefab("hitEffect");
        // A gravity scale of 0 keeps the bullet on a straight line at whatever velocity it is
        // given.
        bullet.AddComponent<Rigidbody2D>().gravityScale = 0;
        Box(bullet, 0, 0, 0.3f, 0.15f, true);
        bullet.AddComponent<TrailRenderer>();
        bullet.AddComponent<SpriteRenderer>();
        // "throw" loops as the entry state; "explore" plays for 0.5 and then returns to it.
        Animate(bullet, "throw 1 loop, explore 0.5");
        bullet.AddComponent<AudioSource>();
        return bullet;
    }

    // Thunder bolts, fire and rockets: their script and a trigger box.
    static GameObject Mover<T>(string name, float y, float width, float height) where T : MonoBehaviour, new()
    {
        GameObject mover = Prefab(name);
        Add<T>(mover);
        // The box is always a trigger, so EnemyControl's OnTriggerEnter2D sees the mover's name.
        Box(mover, 0, y, width, height, true);
        return mover;
    }
}
