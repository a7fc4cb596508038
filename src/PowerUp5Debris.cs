/*
 * Moves debris toward its destination cell. On arrival it collects the gem there, scores one point
 * and disables itself until SetDes gives a new target.
 */
using UnityEngine;

public class PowerUp5Debris : MonoBehaviour {

    public float speed;
    public Vector3 des;

    public void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, des, speed*Time.deltaTime);
        if (transform.position == des)
        {
            Main.lb.Collect((int)des.x, (int)des.y);
            
            //Temporary Score display
            Main.score.combo--;
            // Lowering combo first cancels the increment Add makes, so each hit scores at the
            // current combo without raising it.
            Main.score.Add(1);
            Main.vb.InstantiateScoreText((int)des.x, (int)des.y, Main.score.combo);

            enabled = false;    
        }
    }

    public void SetDes(int x, int y)
    {
        des = new Vector3(x, y);
        enabled = true;
    }
}
