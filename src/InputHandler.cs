/*
 * Turns the first touch into gem selection and moves. Touch-down on an occupied cell selects that
 * gem, or deselects it if it is already selected. Lift-off on a different, empty cell locks input
 * and asks the board to move the selected gem there. The lock holds until Unlock, which Gem.Move
 * calls when its walk ends, and it is never released once the game is over.
 */
using UnityEngine;

public class InputHandler : MonoBehaviour
{
	Gem currentGem;

    public RaycastHit hitInfo;

    bool hit;

    Ray ray;

    /// <summary>
    /// Raycasts reach 100 units and hit only the Cell layer.
    /// </summary>
    float rayLength = 100;

    bool locking;

    public void Update()
    {
        if (locking) return;

        if (Input.touchCount > 0)
        {
            //Touch began
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                ray = Main.orthoCam.ScreenPointToRay(Input.GetTouch(0).position);// Cast ray from current tap position.

                hit = Physics.Raycast(ray, out hitInfo, rayLength, LayerMask.GetMask("Cell"));

                if (hit)
                {
                    Cell cell = hitInfo.transform.GetComponent<Cell>();

                    // Touch-down on an empty cell changes nothing, so a tap there keeps the
                    // selection for the lift-off branch below.
                    if(Main.lb.GetColor(cell.x, cell.y) != (int)Gem.GemColor.Unidentify)
                    {
                        Gem newSelected = Main.vb.GetGem(cell.x, cell.y);

                        if (newSelected != currentGem)
                        {
                            if (currentGem != null)
                            {
                                currentGem.Deselect();
                            }

                            currentGem = newSelected;
                            currentGem.Select();
                        }
                        else
                        {
                            if (currentGem != null)
                            {
                                currentGem.Deselect();
                            }

                            currentGem = null;
                        }
                    }
                }
            }
            //Touch ended
            else if(Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                //Tap
                ray = Main.orthoCam.ScreenPointToRay(Input.GetTouch(0).position);// Cast ray from current tap position.

                hit = Physics.Raycast(ray, out hitInfo, rayLength, LayerMask.GetMask("Cell"));

                if (hit)
                {
                    Cell cell = hitInfo.transform.GetComponent<Cell>();

                    if (currentGem != null)
                    {
                        // Lifting the finger over the selected gem's own cell does nothing.
                        if (currentGem.x != cell.x || currentGem.y != cell.y)
                        {
                            if (Main.lb.GetColor(cell.x, cell.y) == (int)Gem.GemColor.Unidentify)
                            {
                                Lock();

                                // A false return leaves currentGem selected.
                                if (Main.lb.Move(currentGem.x, currentGem.y, cell.x, cell.y))
                                {
                                    currentGem = null;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    public void Lock()
    {
        locking = true;
    }

    public void Unlock()
    {
        // After game over, locking stays true, so Update ignores every touch.
        if (!Main.isGameOver)
        {
	        locking = false;
        }
    }
}
