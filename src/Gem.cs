/*
 * A board piece. Its Animator shows selection and movement, and its child particle systems glow
 * while it is selected above the Good graphics level. The Move coroutine walks it along a path,
 * then passes control back to the board, the input handler and the spawner.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Gem : MonoBehaviour
{
	public enum State
	{
		Prepare,
		Spawned,
	}

	public enum GemColor
	{
		Unidentify,
		Metal,
		Wood,
		Water,
		Fire,
		Earth,
	}

	public int x, y;

	public Animator anim;

	public GemColor color;

	public State state;

	ParticleSystem[] effect;

	// Use this for initialization
	public void Awake ()
	{
		anim = GetComponentInChildren<Animator>();
		effect = GetComponentsInChildren<ParticleSystem>();
	}

    public void Start()
    {

    }

	/// <summary>
	/// Only gems in the Spawned state can be picked.
	/// </summary>
	public bool CanSelect()
    {
        return state == State.Spawned;
    }

	public void Select()
	{	
		anim.SetBool("Selected", true);

        if(Setting.graphicLevel != Setting.GraphicLevel.Good)
        {
            foreach(ParticleSystem e in effect)
            {
                e.Play();
            }
        }
	}

	public void Deselect()
	{
		anim.SetBool("Selected", false);

		foreach (ParticleSystem e in effect)
		{
			e.Stop();
        }
	}

    /// <summary>
    /// The path must hold at least one point. The gem moves at 15 units per second toward each
    /// point in turn; MoveTowards lands exactly on each point, so the equality test moves the index
    /// on.
    /// </summary>
    public IEnumerator Move(List<Vector2> path)
    {  
        anim.SetTrigger("Moving");

        int i = 0;

        while ((Vector2)transform.position != path[path.Count - 1])
        {
            transform.position = Vector3.MoveTowards(transform.position, path[i], 15 * Time.deltaTime);

            if ((Vector2)transform.position == path[i])
            {
                i++;
            }

            yield return null;
        }

        x = (int)path[path.Count - 1].x;
        y = (int)path[path.Count - 1].y;

        Deselect();

        // Checked before input is unlocked. New gems spawn only when this move collected nothing.
        bool noCollect = !Main.lb.CollectAllPossible(x, y);

        Main.input.Unlock();

        if(noCollect)
        {
            Main.spawner.Spawn();
        }
    }
}
