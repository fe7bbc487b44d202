/*
 * Player character that turns raw movement axes into Rigidbody2D velocity, flips its sprite toward
 * the motion, spawns an attack every two seconds and loses life on touching an orc. At zero life
 * it saves GameController's score to PlayerPrefs and loads the Gameover scene. LateUpdate then
 * clamps its position to the same bounds GameController uses for spawning.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Hero : MonoBehaviour
{
    [SerializeField]
    private GameObject attack;
    private float speed = 1.8f;
    private Rigidbody2D body2D;
    private Animator animator;
    [HideInInspector]
    public int life = 100;
    private float elapsedTime = 0;
    [SerializeField]
    private AudioSource audioSource;
    public static Hero instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;     
        }
        
        body2D = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        GameObject go = other.gameObject;
        if (go.tag == "Orc")
        {
            // Each orc costs 10, so the default 100 life ends after ten hits.
            life -= 10;
            if (life <= 0)
            {
                PlayerPrefs.SetInt("score", GameController.instance.score);
                SceneManager.LoadScene("Gameover");
            }

            // These still run after LoadScene, since the scene switch happens later, not
            // immediately.
            GameController.instance.UpdateLife();
            Destroy(other.gameObject);
        }
        if (go.tag == "Wall")
        {
            body2D.velocity = Vector3.zero;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Update Position
        Vector3 velocity = new Vector3(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));        
        // Raw axes are -1, 0 or 1, so diagonal speed is about 2.55 rather than 1.8.
        velocity *= speed;

        // Define the animation of the running
        if (velocity.x != 0 || velocity.y != 0)
            animator.SetBool("Running", true);
        else
            animator.SetBool("Running", false);
        
        // Set the sprite in the opposite direction
        body2D.velocity = velocity;
        Vector3 scale = transform.localScale;
        // With no horizontal input the scale is left unchanged, so the hero keeps facing its last
        // direction.
        if (velocity.x < 0)
        {
            scale.x = -2.67f;
        } else if (velocity.x > 0)
        {
            scale.x = 2.67f;
        }
        transform.localScale = scale;

        // Create the attack
        elapsedTime += Time.deltaTime;
        // The attack, its animation and its sound repeat whenever more than two seconds have built
        // up.
        if (elapsedTime > 2)
        {
            Instantiate(attack, transform.position, Quaternion.identity);
            animator.Play("Attack");
            elapsedTime = 0;
            audioSource.Play();
        }
    }

    private void LateUpdate()
    {
        Vector3 position = transform.position;
        position.x = Math.Clamp(position.x, -29, 29);
        position.y = Math.Clamp(position.y, -14, 15);

        transform.position = position;
    }
}
