/*
 * Picks the skybox once, on Awake, from local time: hours 6 through 17 get daySky, so 17:59 counts
 * as day and 18:00 as night.
 */
using UnityEngine;

public class SkyboxManager : MonoBehaviour
{
    public Material daySky;
    public Material nightSky;
    public void Awake()
    {
        var now = System.DateTime.Now;
        var isDay = (now.Hour >= 6 && now.Hour < 18);

        if (isDay)
            RenderSettings.skybox = daySky;
        else
            RenderSettings.skybox = nightSky;
    }
}
