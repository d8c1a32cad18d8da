/*
 * Spins the assigned object about its local X axis at speed degrees per second.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    public GameObject rotationObject;
    public int speed;

    void Update () {
        rotationObject.transform.Rotate(speed * Time.deltaTime, 0, 0);
    }
}
