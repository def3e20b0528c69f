/*
 * Each frame casts a ray from the mouse through the main camera, up to 15 units, and dispatches on
 * whichever station component the hit collider carries: it writes that station's tooltip and, on
 * the frame the left button goes down, calls its action. The tooltip reference is set only by
 * GetToolTipReference; until that runs, the null checks skip the text but clicks still work. The
 * station checks are independent ifs, so an object carrying several station components would run
 * each of them.
 */
using TMPro;
using UnityEngine;

public class cameraMousePosButton : MonoBehaviour
{
    private TMP_Text tooltip;

    /// <summary>
    /// Has to run once an object named Tooltip with a TMP_Text exists in the scene.
    /// </summary>
    public void GetToolTipReference()
    {
        tooltip = GameObject.Find("Tooltip").GetComponent<TMP_Text>();
    }

    private void Update()
    {
        Ray _ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        try
        {
            // Cleared every frame so text only shows while the cursor is over a station; the catch
            // here and the checks below let the raycast and clicks run while tooltip is still unset.
            tooltip.text = "";
        }
        catch { }

        // Only the nearest collider within 15 units counts, so a station behind another collider
        // cannot be clicked.
        if (Physics.Raycast(_ray, out RaycastHit _raycastHit, 15f))
        {
            // Draws the ray to the hit point for one frame in the editor view; it has no effect on
            // play.
            Debug.DrawLine(_ray.origin, _raycastHit.point, Color.green);

            //Camera rotatation.
            if (_raycastHit.collider.gameObject.GetComponent<CameraRotate>() != null)
            {
                if (tooltip != null)
                {
                    tooltip.text = "> Rotate camera to the nearest side. <";
                }

                // GetKeyDown is true only on the frame of the press, so holding the button fires
                // the action once.
                if (Input.GetKeyDown(KeyCode.Mouse0))
                {
                    // The collider's own rotateKey is passed back to it, so each rotate collider
                    // decides which side the camera turns to.
                    _raycastHit.collider.gameObject.GetComponent<CameraRotate>().TriggerAction(_raycastHit.collider.gameObject.GetComponent<CameraRotate>().rotateKey);
                }
            }

            //Spawn soul.
            if (_raycastHit.collider.gameObject.GetComponent<spawnSoul>() != null)
            {
                if (tooltip != null)
                {
                    tooltip.text = "> Spawns a soul in the chamber. <";
                }

                if (Input.GetKeyDown(KeyCode.Mouse0))
                {
                    // spawnSoul itself ignores the click while a soul already exists.
                    _raycastHit.collider.gameObject.GetComponent<spawnSoul>().instantiateSoul();
                }
            }

            //Accept the soul
            if (_raycastHit.collider.gameObject.GetComponent<AcceptSoul>() != null)
            {
                if (tooltip != null)
                {
                    tooltip.text = "> Brings the soul to examine side. <";
                }

                if (Input.GetKeyDown(KeyCode.Mouse0))
                {
                    // AcceptSoul only acts when WorldData holds a soul.
                    _raycastHit.collider.gameObject.GetComponent<AcceptSoul>().TriggerAction();
                }
            }

            //Brings the soul to the table
            if (_raycastHit.collider.gameObject.GetComponent<bringSoulToTable>() != null)
            {
                if (tooltip != null)
                {
                    tooltip.text = "> Puts soul on/off the examine table. <";
                }

                if (Input.GetKeyDown(KeyCode.Mouse0))
                {
                    // Only acts while the soul is at 270; each click toggles it on or off the
                    // table.
                    _raycastHit.collider.gameObject.GetComponent<bringSoulToTable>().TriggerAction();
                }
            }

            //Brings the soul to the elevator
            if (_raycastHit.collider.gameObject.GetComponent<bringSoulToElevator>() != null)
            {
                if (tooltip != null)
                {
                    tooltip.text = "> Brings soul to the elevator side. <";
                }

                if (Input.GetKeyDown(KeyCode.Mouse0))
                {
                    // Only acts while the soul is at 270, and it hides the memories as the soul
                    // moves on.
                    _raycastHit.collider.gameObject.GetComponent<bringSoulToElevator>().TriggerAction();
                }
            }

            //Judgement Cycle.
            if (_raycastHit.collider.gameObject.GetComponent<JudgeSoulCycle>() != null)
            {
                if (tooltip != null)
                {
                    tooltip.text = "> Cycles where the soul should go. <";
                }

                if (Input.GetKeyDown(KeyCode.Mouse0))
                {
                    // Each click steps the choice one place in the direction set on that button,
                    // wrapping between 0 and 3.
                    _raycastHit.collider.gameObject.GetComponent<JudgeSoulCycle>().TriggerAction();
                }
            }

            //Judgement.
            if (_raycastHit.collider.gameObject.GetComponent<Judgement>() != null)
            {
                if (tooltip != null)
                {
                    tooltip.text = "> Commit your chosen judgement. <";
                }

                if (Input.GetKeyDown(KeyCode.Mouse0))
                {
                    // Judgement ignores the click unless the soul has reached 360 and has not been
                    // judged yet.
                    _raycastHit.collider.gameObject.GetComponent<Judgement>().TriggerAction();
                }
            }

        }
    }
}
