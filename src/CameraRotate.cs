/*
 * Turns the camera by setting exactly one of three bools on the Scene object's animator, chosen by
 * the rotateKey of the clicked collider.
 */
using UnityEngine;

public class CameraRotate : MonoBehaviour
{
    Animator animator;
    public int rotateKey; // 0 = 180 | 1 = 270 | 2 = 360

    void Start()
    {
        // Assigned only here, so Start must have run before TriggerAction is called.
        animator = GameObject.Find("Scene").GetComponent<Animator>();
    }

    public void TriggerAction(int _recievedRotateKey)
    {
        StopAllCoroutines();

        // Every bool is cleared before the new one is set, so only one side is ever true; a key
        // outside 0–2 matches no branch and changes nothing.
        if (_recievedRotateKey == 0)
        {
            SetFalse();

            animator.SetBool("180", true);
        }

        if (_recievedRotateKey == 1)
        {
            SetFalse();
            animator.SetBool("270", true);
        }

        if (_recievedRotateKey == 2)
        {
            SetFalse();
            animator.SetBool("360", true);
        }
    }

    void SetFalse()
    {
        animator.SetBool("180", false);
        animator.SetBool("270", false);
        animator.SetBool("360", false);
    }
}
