/*
 * Holds the player's lives and drives the shield sprite's material from them. Start fills health,
 * shows it and sets Time.timeScale back to 1; takeDamage lowers health, freezes the game and shows
 * defeatScreen at zero, and reads new alpha and crack values from the two curves at the remaining
 * health fraction; Update pushes those values into the material every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shield : MonoBehaviour {

    public int maxHealth;
    private int health;

    public Text livesText;
    public GameObject defeatScreen;

    public AnimationCurve alphaOverLife;
    public AnimationCurve cracksOverLife;

    public float waveOffset;
    public float alphaDeltaWeight;

    private float alphaBase;
    private float alphaDelta;
    private float crackAmount;

    private Animator animator;
    private Material material;

    // Use this for initialization
    void Start()
    {

        health = maxHealth;
        alphaBase = alphaOverLife.Evaluate(1f);
        crackAmount = cracksOverLife.Evaluate(1f);
        animator = GetComponent<Animator>();
        material = GetComponent<SpriteRenderer>().material;
        livesText.text = "Lives: " + health;
        // Time.timeScale outlasts scene loads, so this undoes the freeze set at defeat.
        Time.timeScale = 1f;
}
	
	// Update is called once per frame
	void Update () {
        material.SetFloat("_MainAlpha", alphaBase + alphaDelta * alphaDeltaWeight);
        material.SetFloat("_WaveOffset",waveOffset);
        material.SetFloat("_CrackAmount",crackAmount);
    }

    public void takeDamage(int damage)
    {
        health -= damage;
        if(health <= 0)
        {
            health = 0;
            Time.timeScale = 0f;
            defeatScreen.SetActive(true);
        }
        livesText.text = "Lives: " + health;

        // The cast avoids integer division; e.g. 3 of 5 lives gives 0.6.
        float healthProcent = (float)health / maxHealth;
        float newAlpha = alphaOverLife.Evaluate(healthProcent);
        crackAmount = cracksOverLife.Evaluate(healthProcent);
        // The alpha drop of the latest hit, added back with alphaDeltaWeight in Update; e.g. curve
        // values 0.8 then 0.6 give 0.2.
        alphaDelta = alphaBase - newAlpha;
        alphaBase = newAlpha;
        animator.SetTrigger("Damage");

    }
}
