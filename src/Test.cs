/*
 * Test helpers that spawn random rounds of gems, collect every board cell, and show each frame
 * whether a rewarded ad is ready.
 */
using UnityEngine;

using UnityEngine.UI;

public class Test : MonoBehaviour
{
    Text text;
    public void Start()
    {
        text = GetComponent<Text>();
    }
    public void Instan()
    {
        // The integer upper bound is exclusive, so this spawns 1 to 15 rounds of gems.
        int rounds = Random.Range(1, 16);
        for (int i = 0; i < rounds; i++)
        {
            Main.spawner.Spawn();
        }
    }
    public void Destr()
    {
        // Walks all 49 cells, with x and y from 0 to 6, asking the logical board to collect each
        // one.
        for (int i = 0; i < 7; i++)
        {
            for (int j = 0; j < 7; j++)
            {
                Main.lb.Collect(i, j);
            }
        }
    }
    public void Update()
    {
        if(text)
        {
            if(Main.ads.RewardedAdsReady())
            {
                text.text = "Ads ready!";
            }
            else text.text = "Ads NOT ready!";
        }
    }
}
