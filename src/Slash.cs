/*
 * Short-lived attack object that removes itself after 0.3 seconds; any orc it touches before then
 * is destroyed, with a sound, a point added and the score label refreshed.
 */
using UnityEngine;

public class Slash : MonoBehaviour
{
    private float elapsedTime = 0;
    [SerializeField]
    private AudioSource audioSource;

    // Update is called once per frame
    void Update()
    {
        elapsedTime += Time.deltaTime;    
        if (elapsedTime > 0.3f)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Orc")
        {
            audioSource.Play();
            Destroy(other.gameObject);
            GameController.instance.score++;
            GameController.instance.UpdateScore();
        }
    }
}
