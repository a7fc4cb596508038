using UnityEngine;

/// <summary>
/// Background music and the gem sounds. The gem sounds play only while Setting.playSound is on;
/// the music follows Setting.playMusic through Setting.EnableMusic and DisableMusic.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public AudioSource gemMoveSound;
    public AudioSource[] gemBlastSounds;
    public AudioSource[] bgms;
    public AudioSource currentBgm;

    public void PlayGemMoveSound()
    {
        if (Setting.playSound)
        {
            gemMoveSound.Play();
        }
    }

    public void PlayGemBlastSound(int combo)
    {
        // A higher combo picks a later sound; combos past the last sound keep the last one.
        if (Setting.playSound)
        {
            gemBlastSounds[System.Math.Min(combo, gemBlastSounds.Length - 1)].Play();
        }
    }

    public void PlayRandomBgm()
    {
        currentBgm = bgms[Random.Range(0, bgms.Length)];
        currentBgm.Play();
    }
}
