/*
 * Each frame copies the hero's x and y onto this object, keeping z at -10.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        Vector3 position = Vector3.zero;
        position.x = Hero.instance.transform.position.x;
        position.y = Hero.instance.transform.position.y;
        position.z = -10;
        transform.position = position;
    }
}
