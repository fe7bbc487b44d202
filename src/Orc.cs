/*
 * Moves straight toward the hero at speed units per second and flips its sprite to face the hero;
 * when directly above or below, it takes the negative x scale.
 */
using UnityEngine;

public class Orc : MonoBehaviour
{
    public float speed = 0.8f;

    // Update is called once per frame
    void Update()
    {
        transform.position = Vector2.MoveTowards(transform.position, Hero.instance.transform.position, speed * Time.deltaTime);
        Vector3 scale = transform.localScale;
        if (Hero.instance.transform.position.x - transform.position.x > 0)
        {
            scale.x = 4.12f;
        } else
        {
            scale.x = -4.12f;
        }

        transform.localScale = scale;
    }
}
