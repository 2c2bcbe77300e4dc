/*
 * Plays the example game's scenes through xUnit facts on a frame-stepped engine. Each fact loads a
 * scene with `start`, sometimes enters the game with `title.StartGame` or the `play` helper,
 * places ghosts and draws Z strokes. It then advances time with `Engine.run` or `Engine.frame` and
 * checks score and lives text, ghost health and positions, animator flags, material floats and
 * background texture alpha. All helpers read the same static scene objects imported from
 * `Example`, so each fact starts its own scene before using them.
 */
using System;
using UnityEngine;
using Xunit;
using static Example;

// The jobs of shared/JOBS.md, played through the example's scenes on the stand-in engine.
public class GameTests
{
    /// <summary>
    /// Re-evaluated on every access, so it always reads the wizard of the scene currently loaded.
    /// </summary>
    static ShapeRecognition recognition => wizard.GetComponent<ShapeRecognition>();
    /// <summary>
    /// The facts use child 0 as the cast decals, child 1 as the fire decals and child 2 as the
    /// spell object.
    /// </summary>
    static Transform spellChild(int index) => spell.transform.GetChild(index);
    /// <summary>
    /// The facts treat this animator flag as whether the wizard can cast again.
    /// </summary>
    static bool ready => cooldownBar.GetComponent<Animator>().GetBool("Ready");

    // The game scene with no ghosts spawning, once the wizard's first cooldown is over.
    static void play(string spell)
    {
        start(spell);
        title.StartGame();
        // With the spawner off, only ghosts the fact places itself are in play.
        spawn.gameObject.SetActive(false);
        Engine.run(2.1f);
    }

    /// <summary>
    /// Each ghost starts stopped with 20 health, so damage and push amounts can be read off
    /// directly; callers set `speed` when they need motion.
    /// </summary>
    static Ghost ghostAt(float x, float y)
    {
        Ghost ghost = UnityEngine.Object.Instantiate(Example.ghost, new Vector3(x, y, 0), Quaternion.identity).GetComponent<Ghost>();
        ghost.speed = 0;
        ghost.health = 20;
        return ghost;
    }

    /// <summary>
    /// A Z of size 2 around the origin, not mirrored; `angle` turns it, as the splash fact does
    /// with 90.
    /// </summary>
    static void drawZAtCentre(float angle = 0) => drawZ(new Vector3(), 2, angle, false);

    /// <summary>
    /// Compares only x and y, each within 0.05; z is ignored.
    /// </summary>
    static void near(float x, float y, Vector3 actual)
    {
        Assert.Equal(x, actual.x, 0.05f);
        Assert.Equal(y, actual.y, 0.05f);
    }

    // The strongest mark within a pixel of a world point on the background's texture.
    static float scorch(float x, float y)
    {
        // A world point maps to pixel ((x + 7) * 10, (y + 5) * 10), so (0, 1) reads pixel (70, 60)
        // and its eight neighbours.
        Texture2D texture = (Texture2D)background.GetComponent<MeshRenderer>().material.mainTexture;
        // Starting at 0 makes an unmarked spot return exactly 0, which the facts compare with
        // `Equal`.
        float alpha = 0;
        for (int i = -1; i <= 1; i++)
            for (int j = -1; j <= 1; j++)
                alpha = Math.Max(alpha, texture.GetPixel((int)((x + 7) * 10) + i, (int)((y + 5) * 10) + j).a);
        return alpha;
    }

    [Fact]
    public void startGameReplacesTheTitleWithTheGame()
    {
        start("InstantSpell");
        GameObject titleObject = title.gameObject;
        // The title scene has no main camera; after `StartGame` one frame is enough for the title
        // object to be gone.
        Assert.Null(Camera.main);
        title.StartGame();
        Engine.frame();
        Assert.DoesNotContain(titleObject, GameObject.FindGameObjectsWithTag("Untagged"));
        Assert.Equal("Score: 0", score.text);
    }

    [Fact]
    public void ghostsSpawnAtTheLeftEdgeAboutEveryMaxDelay()
    {
        start("InstantSpell");
        title.StartGame();
        spawn.maxDelay = 0.5f;
        // After 0.05 s the first ghost already stands between x = -10 and -9.9.
        Engine.run(0.05f);
        Assert.InRange(GameObject.FindGameObjectWithTag("Enemy").transform.position.x, -10, -9.9f);
        Engine.run(8);
        GameObject[] ghosts = GameObject.FindGameObjectsWithTag("Enemy");
        // With `maxDelay` at 0.5, eight seconds yield between 15 and 24 ghosts.
        Assert.InRange(ghosts.Length, 15, 24);
        Assert.All(ghosts, g => Assert.InRange(g.transform.position.y, EnemySpawn.minY, EnemySpawn.maxY));
    }

    [Fact]
    public void ghostsWalkIntoTheShieldUntilTheDefeatScreenStopsTime()
    {
        start("InstantSpell");
        title.StartGame();
        spawn.maxDelay = 1e6f;
        // The 1000-frame cap makes the asserts fail instead of hanging if lives never reach 2.
        for (int i = 0; i < 1000 && lives.text != "Lives: 2"; i++)
            Engine.frame();
        Material material = shield.GetComponent<SpriteRenderer>().material;
        Assert.True(shield.GetComponent<Animator>().GetBool("Damage"));
        // After one lost life the crack amount is a third and the alpha about 0.8667.
        Assert.Equal(1 / 3f, material.GetFloat("_CrackAmount"), 0.01f);
        Assert.Equal(0.8667f, material.GetFloat("_MainAlpha"), 0.01f);
        Assert.Equal("Score: 0", score.text);

        // The chained assignment gives both new ghosts speed 1.5, so they walk into the shield and
        // take the remaining two lives.
        ghostAt(4, 0).speed = ghostAt(4, 2).speed = 1.5f;
        Engine.run(2);
        // `Time.time` unchanged across the last second shows time has stopped.
        float time = Time.time;
        Engine.run(1);
        Assert.True(defeatScreen.activeSelf);
        Assert.Equal("Lives: 0", lives.text);
        Assert.Equal(time, Time.time);
    }

    [Fact]
    public void resistedDamageIsHalvedAndAKilledGhostScoresOnce()
    {
        play("InstantSpell");
        Ghost water = ghostAt(-5, 0), none = ghostAt(-5, 2);
        // Water is resisted and halved, 4 to 2; fire is not, so 20 - 2 - 4 = 14.
        water.dealDamage(4, DamageType.Water);
        water.dealDamage(4, DamageType.Fire);
        Assert.Equal(14f, water.health);
        none.rezistance = RezistanceType.None;
        // With no resistance the full 4 lands: 20 - 4 = 16.
        none.dealDamage(4, DamageType.Arcane);
        Assert.Equal(16f, none.health);

        // The first hit takes the remaining 14 health; the second lands on a dead ghost and must
        // not add to the score again.
        water.dealDamage(14, DamageType.Earth);
        water.dealDamage(14, DamageType.Earth);
        Engine.frame();
        Assert.Equal("Score: 10", score.text);
        Assert.DoesNotContain(water.gameObject, GameObject.FindGameObjectsWithTag("Enemy"));
    }

    [Fact]
    public void dustSlowsUntilItWearsOffAndOnlyTheStrongestIgniteBurns()
    {
        play("InstantSpell");
        Ghost ghost = ghostAt(-5, 0);
        ghost.speed = 1;
        // At speed 1 the ghost covers 0.5 in the first second and 1 in the next, once the dust has
        // worn off.
        ghost.addEffect(effect(EffectType.Dust, 0.5f, 1));
        Engine.run(1);
        Assert.Equal(-4.5f, ghost.transform.position.x, 0.03f);
        Engine.run(1);
        Assert.Equal(-3.5f, ghost.transform.position.x, 0.03f);

        ghost.addEffect(effect(EffectType.Ignite, 4, 1));
        ghost.addEffect(effect(EffectType.Ignite, 2, 2));
        // Over three seconds the two ignites together cost exactly 6 health, 20 to 14.
        Engine.run(3);
        Assert.Equal(14f, ghost.health, 0.1f);
    }

    [Fact]
    public void strokesThatAreNotAZCastNothing()
    {
        play("InstantSpell");
        // A three-point stroke and a four-point stroke ending in a hook are not recognised, so the
        // cooldown stays ready.
        draw(new Vector3(-1, 1, 0), new Vector3(1, 1, 0), new Vector3(-1, -1, 0));
        draw(new Vector3(-1, 1, 0), new Vector3(1, 1, 0), new Vector3(0.6f, 0.6f, 0), new Vector3(1.6f, 0.6f, 0));
        Assert.True(ready);
    }

    class DoubleRange : SpellModifier
    {
        /// <summary>
        /// Doubles only the range and leaves the effects as they are.
        /// </summary>
        public override void applyModifiers(ref SpellData spellData, ref EffectData[] EffectData) => spellData.range *= 2;
    }

    [Fact]
    public void theWizardCastsWhenItsCooldownIsOverWithItsModifiers()
    {
        play("InstantSpell");
        Material bar = cooldownBar.GetComponent<MeshRenderer>().material;
        DoubleRange modifier = new DoubleRange();
        wizard.addSpellModifier(modifier);
        drawZAtCentre();
        Assert.False(ready);
        // The range of 2, doubled by the modifier, scales the spell object to 4 in y.
        Assert.Equal(4f, spellChild(2).localScale.y);
        near(-2, 2, ((ShapeRecognitionLineBased)recognition).getVertices()[0]);
        Engine.run(1);
        // Half the bar is visible after one of the two cooldown seconds.
        Assert.Equal(0.5f, bar.GetFloat("_VisibleProcent"), 0.05f);
        // Drawn while cooling down, this Z does not move the spell object from the origin.
        drawZ(new Vector3(-3, 0, 0), 2, 0, false);
        near(0, 0, spellChild(2).position);

        wizard.removeSpellModifier(modifier);
        Engine.run(1);
        Assert.True(ready);
        Assert.Equal(1f, bar.GetFloat("_VisibleProcent"));
        Assert.Equal(2f, recognition.range);
    }

    [Fact]
    public void aMirroredZCastsTheSpellThatHitsGhostsOnceAndLaysCastDecalsAlongIt()
    {
        play("InstantSpell");
        Ghost ghost = ghostAt(1, 0), outside = ghostAt(-4, 0);
        drawZ(new Vector3(1, 0, 0), 2, 0, true);
        Vector3[] vertices = ((ShapeRecognitionLineBased)recognition).getVertices();
        // A mirrored Z has orientation -1, and its vertices swap sides in x around the centre (1,
        // 0).
        Assert.Equal(-1, recognition.Shape.orientation);
        near(2, 1, vertices[0]);
        near(0, 1, vertices[1]);
        near(2, -1, vertices[2]);
        near(0, -1, vertices[3]);
        Transform spellObject = spellChild(2), decals = spellChild(0);
        near(1, 0, spellObject.position);
        // The mirror also shows as a 180° z rotation and an x scale of -2.
        Assert.Equal(180, spellObject.rotation.eulerAngles.z, 0.5f);
        Assert.Equal(-2f, spellObject.localScale.x);
        Engine.run(0.25f);
        Assert.False(spellObject.gameObject.activeSelf);
        // Cast decals are still being laid while the spell object stays hidden.
        Assert.InRange(decals.childCount, 5, 20);

        Engine.run(0.3f);
        Assert.True(spellObject.gameObject.activeSelf);
        // By 0.55 s the decals run from the first vertex to near the last, and the spell object is
        // shown.
        Assert.InRange(decals.childCount, 27, 28);
        near(2, 1, decals.GetChild(0).position);
        near(0.08f, -1, decals.GetChild(decals.childCount - 1).position);

        Engine.run(1.6f);
        // The ghost inside was hit once, 20 to 11.8; the ghost at x = -4 was never touched.
        Assert.Equal(11.8f, ghost.health, 0.1f);
        Assert.Equal(20f, outside.health);
        Assert.Equal(0, decals.childCount);
        Assert.False(spellObject.gameObject.activeSelf);
    }

    [Fact]
    public void fireLineDecalsScorchTheBackgroundAlongTheZOneSegmentAfterAnother()
    {
        play("InstantSpell");
        drawZAtCentre();
        Transform fireDecals = spellChild(1);
        Engine.run(0.6f);
        // After 0.6 s only the top segment at y = 1 is scorched.
        Assert.True(scorch(0, 1) > 0.9f);
        Assert.Equal(0, scorch(0, 0));

        Engine.run(0.5f);
        // Older segments have faded further, so alpha rises from top to bottom.
        Assert.True(scorch(0, 1) < scorch(0, 0) && scorch(0, 0) < scorch(0, -1));
        Assert.Equal(3, fireDecals.childCount);

        Engine.run(1.5f);
        Assert.Equal(0, scorch(0, 1) + scorch(0, 0) + scorch(0, -1));
        // Once the marks are gone, one decal is already removed and the next has its `Destroy`
        // flag set.
        Assert.Equal(2, fireDecals.childCount);
        Assert.True(fireDecals.GetChild(1).GetComponent<Animator>().GetBool("Destroy"));
        Engine.run(0.5f);
        Assert.Equal(0, fireDecals.childCount);
    }

    [Fact]
    public void aZoneSpellDamagesGhostsEverySecondTheyStayInsideAndScorchesACircle()
    {
        play("ZoneSpell");
        Ghost ghost = ghostAt(0, 0);
        drawZAtCentre();
        Engine.run(0.6f);
        // The zone scorches a ring through x = ±0.5 but not (0, 1), with its fire decal scaled to
        // 2.
        Assert.True(scorch(-0.5f, 0) > 0.9f && scorch(0.5f, 0) > 0.9f);
        Assert.Equal(0, scorch(0, 1));
        Assert.Equal(2f, spellChild(1).GetChild(0).localScale.x);
        Engine.run(2.4f);
        Assert.Equal(0, scorch(0, 0));
        // Staying inside for about three seconds takes the ghost from 20 to about 8.3.
        Assert.Equal(8.3f, ghost.health, 0.3f);
    }

    [Fact]
    public void aSplashInstantSpellPushesGhostsAlongTheZsRotation()
    {
        play("SplashInstantSpell");
        Ghost ghost = ghostAt(0, 0);
        drawZAtCentre(90);
        Engine.run(1.5f);
        // Turned by 90°, the push moves the ghost 1.5 up instead of along x.
        near(0, 1.5f, ghost.transform.position);
    }

    [Fact]
    public void aSplashZoneSpellPushesGhostsAwayFromItsCentreWhileInside()
    {
        play("SplashZoneSpell");
        Ghost ghost = ghostAt(0.5f, 0);
        drawZAtCentre();
        Engine.run(1.5f);
        // Starting at (0.5, 0), the ghost is pushed straight out along x, so y stays 0.
        Assert.InRange(ghost.transform.position.x, 1.5f, 1.6f);
        Assert.Equal(0, ghost.transform.position.y, 0.01f);
    }

    static ParticleSystem particles(float x, float y, float age, uint seed)
    {
        // One particle with velocity (x, y), a 5 s lifetime and `age` seconds already spent; the
        // start speed range is 1 to 3.
        ParticleSystem system = new GameObject("Particles", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        system.main.startSpeed = new ParticleSystem.MinMaxCurve { constantMin = 1, constantMax = 3 };
        system.SetParticles(new[] { new ParticleSystem.Particle
            { velocity = new Vector3(x, y, 0), startLifetime = 5, remainingLifetime = 5 - age, randomSeed = seed } }, 1);
        return system;
    }

    static Transform point(float x, float y)
    {
        Transform point = new GameObject("Point").transform;
        point.localPosition = new Vector3(x, y, 0);
        return point;
    }

    [Fact]
    public void particlesAreTurnedTowardTheNextTargetAndRescaledTowardTheEdgeOnce()
    {
        start("InstantSpell");
        ParticleSystem path = particles(3, 0, 1.5f, 1), triangle = particles(1, 2, 0, 7);
        // The particle's initial velocity is (3, 0); the path's targets are (2, 0) and then (2,
        // 2).
        path.gameObject.AddComponent<ParticlePath>().targetPoints = new[] { point(2, 0), point(2, 2) };
        triangle.gameObject.AddComponent<ParticleNormaliseTriangle>().edgeCenter = point(0, 2);
        Engine.frame();
        Engine.frame();

        ParticleSystem.Particle[] list = new ParticleSystem.Particle[1];
        path.GetParticles(list);
        // The velocity keeps its length 3 but now points along +y.
        near(0, 3, list[0].velocity);
        triangle.GetParticles(list);
        // The y component equals √5, the length of the original (1, 2) velocity.
        Assert.Equal(Mathf.Sqrt(5), list[0].velocity.y, 0.001f);
    }
}
