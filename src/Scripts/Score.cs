/*
 * Keeps a running score and writes it as "Score: n" to this object's Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour {
    Text text;
    int score;

    // Use this for initialization
    void Start()
    {
        text = GetComponent<Text>();
        text.text = "Score: " + score;
    }


    public void addScore(int score)
    {
        this.score += score;
        text.text = "Score: " + this.score;
    }
}
