/*
 * Turns this object every frame to face the main camera's position.
 */
using UnityEngine;

public class SoulSpriteRotate : MonoBehaviour
{
    private void Update()
    {
        transform.LookAt(Camera.main.transform.position);
    }
}
