/*
 * On each trigger entry, deals the spell damage and adds copies of its effects, giving Splash
 * effects a push along the direction of the shape's rotation.
 */
using UnityEngine;

public class SplashInstantSpell : Spell
{

    public override void onEnemyEnter(Ghost ghost)
    {
        ghost.dealDamage(spellData.damage, spellData.damageType);

        // Unit vector at the rotation angle; e.g. 90 degrees gives (0,1,0).
        Vector3 orientation = new Vector3(Mathf.Cos(shape.rotation * Mathf.Deg2Rad), Mathf.Sin(shape.rotation * Mathf.Deg2Rad),0);

        foreach (EffectData e in effectsData)
        {
            if(e.type == EffectType.Splash)
            {
                ghost.addEffect(new EffectDataSplash(e, orientation));
            }
            else
            {
                ghost.addEffect(new EffectData(e));
            }

        }
    }

    public override void onEnemyStay(Ghost ghost)
    {
    }
}
