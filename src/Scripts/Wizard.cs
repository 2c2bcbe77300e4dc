/*
 * Casts the player's spell under a cooldown and applies spell modifiers. Awake keeps the spell's
 * serialized data as the base; updateModifiers builds fresh copies on each modifier change, runs
 * every modifier in list order, gives the results to the spell and passes the range to shape
 * recognition. Update counts the cooldown down and shows it on the bar; castSpell casts only once
 * it has run out, then restarts it from the current cooldown.
 */
using System.Collections.Generic;
using UnityEngine;

public class Wizard : MonoBehaviour {

    public Spell spell;

    public GameObject cooldownBar;
    Material cooldownBarMaterial;
    Animator cooldownBarAnimator;

    ShapeRecognition shapeRecognition;

    SpellData baseSpellData;
    EffectData[] baseEffectsData; 

    float cooldown;
    float baseCooldown;

    List<SpellModifier> spellModifers = new List<SpellModifier>();

    // Use this for initialization
    void Awake () {
        shapeRecognition = GetComponent<ShapeRecognition>();

        // These stay the original objects, because updateModifiers hands the spell new copies and
        // never writes back here.
        baseSpellData = spell.spellData;
        baseEffectsData = spell.effectsData;
        updateModifiers();

        // Read after updateModifiers, so the first cooldown already includes modifiers.
        baseCooldown = spell.spellData.cooldown;
        cooldown = baseCooldown;

        MeshRenderer meshrenderer = cooldownBar.GetComponent<MeshRenderer>();
        cooldownBarMaterial = meshrenderer.material;
        cooldownBarAnimator = cooldownBar.GetComponent<Animator>();
    }

    public void addSpellModifier(SpellModifier spellModifier)
    {
        spellModifers.Add(spellModifier);
        updateModifiers();
    }

    public void removeSpellModifier(SpellModifier spellModifier)
    {
        spellModifers.Remove(spellModifier);
        updateModifiers();
    }

    void updateModifiers()
    {
        SpellData spellData = new SpellData(baseSpellData);

        EffectData[] effectsData = new EffectData[baseEffectsData.Length];
        for (int i = 0; i < effectsData.Length; i++)
        {
            effectsData[i] = new EffectData(baseEffectsData[i]);
        }

        foreach (SpellModifier s in spellModifers)
        {
            s.applyModifiers(ref spellData, ref effectsData);
        }

        spell.spellData = spellData;
        spell.effectsData = effectsData;

        shapeRecognition.range = spellData.range;
    }

	// Update is called once per frame
	void Update () {
        cooldown -= Time.deltaTime;
        // E.g. baseCooldown 4 with 1 second left fills 0.75; the clamp holds the bar at full once
        // cooldown goes negative.
        cooldownBarMaterial.SetFloat("_VisibleProcent", Mathf.Clamp(1f - cooldown / baseCooldown, 0, 1));
        cooldownBarAnimator.SetBool("Ready", cooldown <= 0);
    }

    public void castSpell()
    {
        if(cooldown <= 0)
        {
            spell.cast(shapeRecognition);
            // Taken after casting so the bar scales to the cooldown in effect now.
            baseCooldown = spell.spellData.cooldown;
            cooldown = baseCooldown;
        }
    }
}
