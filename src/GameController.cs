/*
 * Spawns enemies on a timer that speeds up, holds the score, and refreshes the score and life
 * labels. Hero and Slash change life or score and then call UpdateLife or UpdateScore through the
 * static instance. Start reads Hero.instance, so the hero must already have run Awake.
 */
using System;
using UnityEngine;
using TMPro;

public class GameController : MonoBehaviour
{
    [SerializeField]
    private GameObject Enemy;
    [HideInInspector]
    public int score = 0;
    private float elapsedTime = 0;
    private float intervalTime = 2f;
    [SerializeField]
    private TMP_Text txtScore;
    [SerializeField]
    private TMP_Text txtLife;
    public static GameController instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    private void Start()
    {
        txtScore.text = "Score: " + score.ToString();
        txtLife.text = "Life: " + Hero.instance.life.ToString();
    }

    public void UpdateScore()
    {
        txtScore.text = "Score: " + score.ToString();
    }

    public void UpdateLife()
    {
        txtLife.text = "Life: " + Hero.instance.life.ToString();
    }

    // Update is called once per frame
    void Update()
    {
        elapsedTime += Time.deltaTime;
        if (elapsedTime >= intervalTime)
        {
            elapsedTime = 0;            
            CreateObjects();
            // Each spawn shortens the wait by 0.01 seconds, from 2 seconds down to about 0.01
            // after roughly 199 spawns.
            if (intervalTime > 0.01f)
            {
                intervalTime -= 0.01f;
            }
        }
    }

    private void CreateObjects()
    {
        // Two passes each place one enemy right and one left of the hero, giving four per spawn.
        for (int i = 0; i < 2; i++)
        {
            // Cima e baixo ou direita e esquerda            
            float y = UnityEngine.Random.Range(-Camera.main.orthographicSize, Camera.main.orthographicSize) + Hero.instance.transform.position.y;
            y = Math.Clamp(y, -14, 15);
            // Direita ou esquerda
            float x = Camera.main.orthographicSize * 2 + Hero.instance.transform.position.x;
            // Clamped to the bounds Hero uses in LateUpdate: with orthographic size 5 and hero x
            // 25, the right spawn's x of 35 becomes 29.
            Vector3 position = new Vector3(Math.Clamp(x, -29, 29), y);
            GameObject.Instantiate(Enemy, position, Quaternion.identity);
            
            x = -Camera.main.orthographicSize * 2 + Hero.instance.transform.position.x;            
            position.x = Math.Clamp(x, -29, 29);
            GameObject.Instantiate(Enemy, position, Quaternion.identity);
        }
    }
}
