/*
 * While an enemy stays in the zone, deals damage per physics step and adds effects, Splash ones
 * pushing away from the shape centre, or toward it when direction is negative.
 */
using UnityEngine;

public class SplashZoneSpell : Spell
{
    public float direction;
    public override void onEnemyEnter(Ghost ghost)
    {
    }

    public override void onEnemyStay(Ghost ghost)
    {
        ghost.dealDamage(spellData.damage * Time.fixedDeltaTime, spellData.damageType);

        Vector3 orientation = (ghost.transform.position - shape.center).normalized * direction;


        foreach (EffectData e in effectsData)
        {
            if (e.type == EffectType.Splash)
            {
                // A duration of one step lets the next EffectManager.update expire the push unless
                // another stay event renews it.
                e.duration = Time.fixedDeltaTime;
                ghost.addEffect(new EffectDataSplash(e,orientation));
            }
            else
            {
                ghost.addEffect(new EffectData(e));
            }

        }
    }
}
