// The example does the Unity engine's and the scene files' part: it registers the title scene (0) and the game scene (1),
// builds each with its inspector values, clicks Start and plays by drawing Zs with the mouse.
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Example
{
    public static GameStart title;
    public static Text score, lives;
    public static GameObject defeatScreen, background, cooldownBar, ghost;
    public static Shield shield;
    public static EnemySpawn spawn;
    public static Wizard wizard;
    public static Spell spell;

    public static void Main(string[] args)
    {
        start(args.Length > 0 ? args[0] : "InstantSpell");
        title.StartGame();
        Console.WriteLine("Start clicked; the spell is " + spell.GetType().Name);

        Animator bar = cooldownBar.GetComponent<Animator>();
        bool mirrored = false;
        string shown = "";
        for (float end = Time.time + 60; Time.time < end && !defeatScreen.activeSelf;)
        {
            Engine.frame();
            Transform target = GameObject.FindGameObjectsWithTag("Enemy").Select(g => g.transform).OrderBy(g => -g.position.x).FirstOrDefault();
            if (target?.position.x > -5 && bar.GetBool("Ready"))
            {
                drawZ(target.position + Vector3.right * 1.5f, 2, 0, mirrored = !mirrored);
                if (!bar.GetBool("Ready"))
                    Console.WriteLine($"{Time.time:0.0}s: cast at {wizard.GetComponent<ShapeRecognition>().Shape.center}");
            }
            if (score.text + ", " + lives.text != shown)
                Console.WriteLine($"{Time.time:0.0}s: {shown = score.text + ", " + lives.text}");
        }
        Console.WriteLine(defeatScreen.activeSelf ? "Defeated: time stands still." : "Time is up.");
    }

    public static void start(string spellName)
    {
        SceneManager.register(0, () => title = new GameObject("Title").AddComponent<GameStart>());
        SceneManager.register(1, () => buildGame(spellName));
        SceneManager.LoadScene(0);
    }

    // Presses the mouse, moves it through the world points a frame a step, with a slight wobble, and releases it.
    public static void draw(params Vector3[] points)
    {
        Input.mouseHeld = true;
        for (int i = 1; i < points.Length; i++)
            for (int step = 0; step < 10; step++)
            {
                Vector3 wobble = new Vector3(0, step % 2 * 2, 0);
                Input.mousePosition = Camera.main.WorldToScreenPoint(points[i - 1] + (points[i] - points[i - 1]) * (step / 10f)) + wobble;
                Engine.frame();
            }
        Input.mousePosition = Camera.main.WorldToScreenPoint(points[points.Length - 1]);
        Engine.frame();
        Input.mouseHeld = false;
        Engine.frame();
    }

    // A Z drawn top-left, top-right, bottom-left, bottom-right, turned by angle degrees.
    public static void drawZ(Vector3 center, float size, float angle, bool mirrored)
    {
        Vector3 across = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0) * (size / 2);
        Vector3 up = new Vector3(-across.y, across.x, 0);
        if (mirrored)
            across = across * -1;
        draw(center - across + up, center + across + up, center - across - up, center + across - up);
    }

    // Unity's serializer makes these inspector values without calling a constructor; so does the example.
    public static EffectData effect(EffectType type, float intensity, float duration)
    {
        EffectData effect = (EffectData)RuntimeHelpers.GetUninitializedObject(typeof(EffectData));
        effect.type = type;
        effect.intensity = intensity;
        effect.duration = duration;
        return effect;
    }

    static void buildGame(string spellName)
    {
        new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" }.transform.localPosition = new Vector3(0, 0, -10);

        background = new GameObject("Background", typeof(MeshRenderer)) { tag = "BackgroundAfterEffects" };
        background.transform.localScale = new Vector3(14, 10, 1);
        background.AddComponent<TextureFillerFire>().pixelsPerUnit = 10;

        lives = new GameObject("Lives").AddComponent<Text>();
        defeatScreen = new GameObject("Defeat Screen");
        defeatScreen.SetActive(false);
        shield = new GameObject("Shield", typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D)).AddComponent<Shield>();
        shield.transform.localPosition = new Vector3(6, 0, 0);
        shield.transform.localScale = new Vector3(1, 10, 1);
        shield.maxHealth = 3;
        shield.livesText = lives;
        shield.defeatScreen = defeatScreen;
        shield.alphaOverLife = new AnimationCurve(new Keyframe(0, 0.2f), new Keyframe(1, 1));
        shield.cracksOverLife = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
        shield.alphaDeltaWeight = 0.5f;

        score = new GameObject("Score", typeof(Text), typeof(Score)) { tag = "Score" }.GetComponent<Text>();

        ghost = Engine.prefab(new GameObject("Ghost", typeof(BoxCollider2D)) { tag = "Enemy" });
        Ghost enemy = ghost.AddComponent<Ghost>();
        enemy.speed = 1.5f;
        enemy.health = 10;
        enemy.points = 10;
        enemy.damage = 1;
        enemy.rezistance = RezistanceType.Water;
        spawn = new GameObject("Enemy Spawn").AddComponent<EnemySpawn>();
        spawn.enemy = ghost;
        spawn.maxDelay = 2;

        // The four spells deal Fire, Earth, Water and Arcane damage, in DamageType's order.
        int kind = Array.IndexOf(new[] { "InstantSpell", "ZoneSpell", "SplashInstantSpell", "SplashZoneSpell" }, spellName);
        GameObject spellRoot = new GameObject(spellName);
        spell = (Spell)spellRoot.AddComponent(typeof(Spell).Assembly.GetType(spellName));
        spell.spellData = (SpellData)RuntimeHelpers.GetUninitializedObject(typeof(SpellData));
        spell.spellData.damage = new[] { 5, 8, 3, 2 }[kind];
        spell.spellData.damageType = (DamageType)kind;
        spell.spellData.cooldown = 2;
        spell.spellData.range = 2;
        spell.effectsData = new[] { new[] { effect(EffectType.Ignite, 2, 3), effect(EffectType.Dust, 0.5f, 0.5f),
            effect(EffectType.Splash, 3, 0.5f), effect(EffectType.Splash, 3, 0.5f) }[kind] };
        if (spell is SplashZoneSpell splashZone)
            splashZone.direction = 1;

        CastDecalManager castDecals = new GameObject("Cast Decals").AddComponent<CastDecalManager>();
        castDecals.decal = Engine.prefab(new GameObject("Cast Decal"));
        castDecals.duration = 0.5f;
        castDecals.decalLifeSpan = 1;
        castDecals.transform.parent = spellRoot.transform;

        GameObject fireDecal = Engine.prefab(new GameObject("Fire Decal", typeof(BackgroundDecal), typeof(Animator)));
        fireDecal.GetComponent<Animator>().events["Destroy"] = (0.5f, "Destroy");
        GameObject backgroundDecals = new GameObject("Background Decals");
        if (kind % 2 == 1)
        {
            BackgroundDecalManagerFireCircle circle = backgroundDecals.AddComponent<BackgroundDecalManagerFireCircle>();
            circle.fireCircleDecal = fireDecal;
            circle.decalLifeSpan = 1.5f;
            circle.spawnDelay = 0.5f;
        }
        else
        {
            BackgroundDecalManagerFireLine line = backgroundDecals.AddComponent<BackgroundDecalManagerFireLine>();
            line.fireLineDecal = fireDecal;
            line.decalLifeSpan = 1.5f;
            line.spawnDelay = 0.5f;
            line.spawnInterval = 0.25f;
        }
        backgroundDecals.transform.parent = spellRoot.transform;

        GameObject spellObject = new GameObject("Spell Object", typeof(BoxCollider2D), typeof(SpellCollider), typeof(SpellEndCast), typeof(Animator));
        spellObject.GetComponent<Animator>().events[""] = (1.5f, "endCast");
        spellObject.SetActive(false);
        spellObject.transform.parent = spellRoot.transform;

        cooldownBar = new GameObject("Cooldown Bar", typeof(MeshRenderer), typeof(Animator));
        GameObject wizardObject = new GameObject("Wizard");
        ShapeRecognitionZed recognition = wizardObject.AddComponent<ShapeRecognitionZed>();
        recognition.lengthThresholdMin = 0.5f;
        recognition.lengthThresholdMax = 1f;
        recognition.minPointDistance = 5;
        recognition.angleThreshold = 45;
        recognition.effectSpacing = 0.25f;
        wizard = wizardObject.AddComponent<Wizard>();
        wizard.spell = spell;
        wizard.cooldownBar = cooldownBar;
    }
}
