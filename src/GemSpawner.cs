/*
 * Drops up to three gems onto distinct random empty cells, each with a random color from 1 to 5,
 * since Range's upper bound is exclusive. Each used cell is removed from the list, so no cell
 * repeats. If no drop completes a collection, the combo resets and a game-over check runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class GemSpawner : MonoBehaviour
{
    int x, y, color;

    int count;

    List<Vector2> empties;

    Vector2 spawnPos;

    public void Spawn()
    {
        empties = Main.lb.GetEmpties();

        count = empties.Count;

        if (count > 3) count = 3;

        bool collected = false;

        for (int i = 0; i < count; i++)
        {
            int j = Random.Range(0, empties.Count);

            spawnPos = empties[j];

            color = Random.Range(1, 6);

            Main.lb.Spawn((int)spawnPos.x, (int)spawnPos.y, color);

            empties.RemoveAt(j);

            collected |= Main.lb.CollectAllPossible((int)spawnPos.x, (int)spawnPos.y);
        }

        if (!collected)
        {
            Main.score.ResetCombo();

            Main.CheckGameOver();
        }
    }
}
