/*
 * Base for spells. Start takes the cast-decal manager, background-decal manager and spell object
 * from the first three children, in that order, so the child layout must match. cast stores the
 * recognised shape with z forced to zAxis, starts both decal managers, places, turns and scales
 * the spell object, and activates it half a second later; subclasses decide what its triggers do
 * to enemies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class Spell : MonoBehaviour {

    CastDecalManager castDecals;
    BackgroundDecalManager backgroundDecals;
    GameObject spellObject;

    public float zAxis;

    public SpellData spellData;
    public EffectData[] effectsData;

    protected Shape shape;

    public abstract void onEnemyEnter(Ghost ghost);
    public abstract void onEnemyStay(Ghost ghost);

    // Use this for initialization
    void Start ()
    {
        castDecals = transform.GetChild(0).GetComponent<CastDecalManager>();
        backgroundDecals = transform.GetChild(1).GetComponent<BackgroundDecalManager>();
        spellObject = transform.GetChild(2).gameObject;
    }
	
	public virtual void cast(ShapeRecognition shapeRecognition)
    {
        shape = shapeRecognition.Shape;
        shape.center.z = zAxis;

        castDecals.startEmission(shapeRecognition);
        backgroundDecals.applyDecals(shapeRecognition);

        spellObject.transform.position = shape.center;
        spellObject.transform.rotation = Quaternion.Euler(0, 0, shape.rotation);
        // A negative orientation makes the x scale negative, mirroring the spell object.
        spellObject.transform.localScale = new Vector3(spellData.range * shape.orientation, spellData.range, spellData.range);

        StartCoroutine(castDelayed(0.5f));
    }

    IEnumerator castDelayed(float delay)
    {
        yield return new WaitForSeconds(delay);
        spellObject.SetActive(true);
    }
}
