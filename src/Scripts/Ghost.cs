using UnityEngine;

public class Ghost : MonoBehaviour {

    public float speed;
    public float health;
    public int points;
    public int damage;
    public RezistanceType rezistance;

    EffectManagerMax ignite = new EffectManagerMax();
    EffectManagerMultiply dust = new EffectManagerMultiply();
    EffectManagerAdditive splash = new EffectManagerAdditive();

    Score score;
    bool dead;

    void Awake()
    {
        score = GameObject.FindGameObjectWithTag("Score").GetComponent<Score>();
    }

    void FixedUpdate()
    {
        if (ignite.isActive())
            dealDamage(ignite.getIntensity() * Time.fixedDeltaTime, DamageType.Fire);

        Vector3 velocity = Vector3.right * speed * dust.getIntensity() + splash.getResult();
        transform.position += velocity * Time.fixedDeltaTime;

        ignite.update();
        dust.update();
        splash.update();
    }

    public void addEffect(EffectData effect)
    {
        if (effect.type == EffectType.Ignite)
            ignite.addEffect(effect);
        else if (effect.type == EffectType.Dust)
            dust.addEffect(effect);
        else
            splash.addEffect(effect);
    }

    public void dealDamage(float damage, DamageType type)
    {
        if (type.ToString() == rezistance.ToString())
            damage /= 2;

        health -= damage;
        if (health <= 0 && !dead)
        {
            dead = true;
            score.addScore(points);
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        Shield shield = collision.GetComponent<Shield>();
        if (shield != null && !dead)
        {
            dead = true;
            shield.takeDamage(damage);
            Destroy(gameObject);
        }
    }
}
