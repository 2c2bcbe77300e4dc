/*
 * Forwards 2D trigger enter and stay events from objects tagged Enemy to the first Spell on this
 * object or its ancestors, passing their Ghost component.
 */
using UnityEngine;

public class SpellCollider : MonoBehaviour {

    Spell spell;

    void Start()
    {
        Transform currentTransform = transform;
        // Walks up the parents; a Spell must exist on this object or an ancestor for the search to
        // succeed.
        while (spell == null)
        {
            spell = currentTransform.GetComponent<Spell>();
            currentTransform = currentTransform.parent;
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Enemy")
        {
            spell.onEnemyEnter(collision.GetComponent<Ghost>());
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Enemy")
        {
            spell.onEnemyStay(collision.GetComponent<Ghost>());
        }
    }
}
