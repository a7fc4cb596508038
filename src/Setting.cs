/*
 * Holds the player's music, sound and graphic choices in static fields that any code can read, and
 * applies them to the audio, Unity quality settings, frame rate and a set of particle systems.
 * ApplySetting restores a saved Data.SettingData and updates whichever toggles are assigned, while
 * SaveSetting copies the static fields into a new SettingData for Main.data. The toggle handlers
 * flip the static flag first and then act on its new value.
 */
using UnityEngine;

public class Setting : MonoBehaviour
{
    public enum GraphicLevel
    {
        Good,
        Beautiful,
        Fantastic
    }
    public static bool playMusic = true;
    public static bool playSound = true;
    public static GraphicLevel graphicLevel;
    /// <summary>
    /// Not saved with the other settings; each Enable...GraphicLevel method sets it, so
    /// ApplySetting derives it again from graphicLevel. It shrinks as the level rises: about 0.444
    /// for Good, 0.333 for Beautiful and 0.242 for Fantastic.
    /// </summary>
    public static float gemMovementSpeed;
    public CustomToggle playMusicToggle;
    public CustomToggle playSoundToggle;
    public CustomToggle goodGraphicToggle;
    public CustomToggle beautifulGraphicToggle;
    public CustomToggle fantasticGraphicToggle;
    public ParticleSystem[] particle;

    public void EnableMusic()
    {
        Main.audioManager.PlayRandomBgm();
    }
    public void DisableMusic()
    {
        Main.audioManager.currentBgm.Stop();
    }
    public void ToggleMusic()
    {
        playMusic = !playMusic;
        if (playMusic)
            EnableMusic();
        else
            DisableMusic();
    }
    public void ToggleSound()
    {
        playSound = !playSound;
    }
    public void EnableGoodGraphicLevel()
    {
        graphicLevel = GraphicLevel.Good;
        QualitySettings.SetQualityLevel(3);
        // V-Sync is turned off at every level so that Application.targetFrameRate takes effect,
        // since Unity ignores the target while V-Sync is on.
        QualitySettings.vSyncCount = 0; // no V-Sync
        Application.targetFrameRate = 30;
        // Good is the only level that stops the particles; the other two levels play them.
        StopAllParticle();
        gemMovementSpeed = 8f / 18f;
    }
    public void EnableBeautifulGraphicLevel()
    {
        graphicLevel = GraphicLevel.Beautiful;
        QualitySettings.SetQualityLevel(3);
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 40;
        PlayAllParticle();
        gemMovementSpeed = 6f / 18f;
    }
    public void EnableFantasticGraphicLevel()
    {
        graphicLevel = GraphicLevel.Fantastic;
        QualitySettings.SetQualityLevel(5);
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;
        PlayAllParticle();
        gemMovementSpeed = 0.24242425f;
    }
    public void PlayAllParticle()
    {
        foreach (ParticleSystem p in particle)
        {
            p.Play();
        }
    }
    public void StopAllParticle()
    {
        foreach (ParticleSystem p in particle)
        {
            p.Stop();
        }
    }
    // This function is mainly for loading from data
    public void ApplySetting(Data.SettingData settingData)
    {
        playMusic = settingData.playMusic;
        // Music is started only when the saved flag is on, and the off branch only unchecks the
        // toggle. Each toggle is null-checked, so settings can be applied in a scene that has none
        // of them.
        if (playMusic)
        {
            if (playMusicToggle != null)
                playMusicToggle.Check();
            EnableMusic();
        }
        else
        {
            if (playMusicToggle != null)
                playMusicToggle.Uncheck();
        }

        playSound = settingData.playSound;
        if (playSound)
        {
            if (playSoundToggle != null)
                playSoundToggle.Check();
        }
        else
        {
            if (playSoundToggle != null)
                playSoundToggle.Uncheck();
        }

        graphicLevel = settingData.graphicLevel;
        // Any saved level other than Good or Beautiful falls through to the Fantastic branch.
        if (graphicLevel == GraphicLevel.Good)
        {
            EnableGoodGraphicLevel();
            if (goodGraphicToggle != null)
                goodGraphicToggle.Check();
        }
        else if (graphicLevel == GraphicLevel.Beautiful)
        {
            EnableBeautifulGraphicLevel();
            if (beautifulGraphicToggle != null)
                beautifulGraphicToggle.Check();
        }
        else
        {
            EnableFantasticGraphicLevel();
            if (fantasticGraphicToggle != null)
                fantasticGraphicToggle.Check();
        }
    }
    public void SaveSetting()
    {
        Data.SettingData setting = new Data.SettingData();
        setting.playMusic = playMusic;
        setting.playSound = playSound;
        setting.graphicLevel = graphicLevel;
        Main.data.SaveSetting(setting);
    }
}
