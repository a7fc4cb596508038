/*
 * Stores game state as small text files under Application.persistentDataPath, one value per line,
 * and reads them back with int.Parse. It covers the saved board, settings, a session counter,
 * stars, the best score, a last-share time and game statistics. While the device is offline,
 * statistics queue in a file so that SendAnalyticsFromFile can post them later as Unity Analytics
 * custom events. Most readers return a default when their file is absent.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.IO;
using System.Collections.Generic;
using System;

public class Data : MonoBehaviour
{
    /// <summary>
    /// Snapshot filled by LoadGame. The 7x7 size matches the loop bounds in SaveGame and LoadGame.
    /// </summary>
    public class SavedGameData
    {
        public int score;
        public int saveMeLeft;

        public int[,] matrix;

        public SavedGameData()
        {
            score = 0;
            saveMeLeft = 0;
            matrix = new int[7,7];
        }
    }

    public class SettingData
    {
        public bool playMusic, playSound;

        public Setting.GraphicLevel graphicLevel;
    }
    
    public void ClearAllData()
    {
        // Every file the class writes.
        string[] paths = new string[8]{"/gdvs.pw", "/st.pw", "/ana.pw", "/ss.pw", "/str.pw", "/rwrc.pw", "/best.pw", "/stat.pw"};

        // Missing files are skipped, so this runs without throwing on a fresh install.
        foreach (string path in paths)
        {
            string fullPath = Application.persistentDataPath + path;

            if(File.Exists(fullPath))
            {
                File.Delete(fullPath);
            }
        }
    }

    //<-- Save game

    public bool ExistSavedGame()
    {
        string path = Application.persistentDataPath + "/gdvs.pw";

        return (File.Exists(path));
    }

    public void SaveGame()
    {
        //Save to path Application.persistent...
        string path = Application.persistentDataPath + "/gdvs.pw";

        if (!ExistSavedGame())
        {
            File.Create(path).Close();
        }

        //Writing
        using (StreamWriter sw = new StreamWriter(path, false))
        {
            //Score
            sw.WriteLine(Main.score.score);//line 1

            //Save me left
            sw.WriteLine(Main.saveMeLeft);//line 2

            //Board matrix
            for (int i = 0; i < 7; i++)
            {
                for (int j = 0; j < 7; j++)
                {
                    sw.Write(Main.lb.matrix[i,j]);//line 3
                }
            }
        }

        //Save stat
        SaveStat(Main.stat.ToString());
    }

    /// <summary>
    /// There is no missing-file fallback: StreamReader throws if the save is absent, so
    /// ExistSavedGame is the guard.
    /// </summary>
    public SavedGameData LoadGame()
    {
        SavedGameData data = new SavedGameData();

        //File activity
        string path = Application.persistentDataPath + "/gdvs.pw";//Get path

        //Reading
        using (StreamReader sr = new StreamReader(path))
        {
            //Score
            data.score = int.Parse(sr.ReadLine());//line 1

            //Save me left
            data.saveMeLeft = int.Parse(sr.ReadLine());//line 2

            //Board
            for (int i = 0; i < 7; i++)
            {
                for (int j = 0; j < 7; j++)
                {
                    // Each cell is one character. Subtracting 48, the code of '0', turns '3' (51)
                    // into 3.
                    data.matrix[i,j] = sr.Read() - 48;
                }
            }
        }

        return data;
    }

    public void DeleteSavedGame()
    {
        //Save to path Application.persistent...
        string path = Application.persistentDataPath + "/gdvs.pw";

        if (ExistSavedGame())
        {
            File.Delete(path);
        }
    }

    //<-- Save setting

    public SettingData LoadSetting()
    {
        // The three lines are the music flag, the sound flag and the graphic level, in the 1/0 and
        // 0/1/2 form that SaveSetting writes.
        string path = Application.persistentDataPath + "/st.pw";

        if (File.Exists(path))
        {
            SettingData data = new SettingData();

            using (StreamReader sr = new StreamReader(path))
            {
                //Music
                data.playMusic = int.Parse(sr.ReadLine()) == 1;

                //Sound
                data.playSound = int.Parse(sr.ReadLine()) == 1;

                //Graphic level
                int gl = int.Parse(sr.ReadLine());

                // 0 maps to Good, 1 to Beautiful, and any other number, not only 2, to Fantastic.
                if (gl == 0)
                {
                    data.graphicLevel = Setting.GraphicLevel.Good;
                }
                else if (gl == 1)
                {
                    data.graphicLevel = Setting.GraphicLevel.Beautiful;
                }
                else
                {
                    data.graphicLevel = Setting.GraphicLevel.Fantastic;
                }
            }

            return data;
        }
        else
        {
            // With no file yet, music and sound are on and the graphic level is the highest.
            // Nothing is written until SaveSetting runs.
            SettingData data = new SettingData()
            {
                playMusic = true,
                playSound = true,
                graphicLevel = Setting.GraphicLevel.Fantastic
            };

            return data;
        }
    }

    /// <summary>
    /// Overwrites the file with the three lines LoadSetting expects. Fantastic, and any level other
    /// than Good or Beautiful, is written as 2.
    /// </summary>
    public void SaveSetting(SettingData data)
    {
        //Save to path Application.persistent...
        string path = Application.persistentDataPath + "/st.pw";

        if (!File.Exists(path))
        {
            File.Create(path).Close();
        }

        //Writing
        using (StreamWriter sw = new StreamWriter(path, false))
        {
            //Music
            sw.WriteLine((data.playMusic) ? "1" : "0");

            //Sound
            sw.WriteLine((data.playSound) ? "1" : "0");

            //Graphic
            if (data.graphicLevel == Setting.GraphicLevel.Good)
            {
                sw.WriteLine("0");
            }
            else if (data.graphicLevel == Setting.GraphicLevel.Beautiful)
            {
                sw.WriteLine("1");
            }
            else
            {
                sw.WriteLine("2");
            }
        }
    }

    //<-- Save / Send analytics

    public void SaveAnalytics()
    {
        //Save to path Application.persistent...
        string path = Application.persistentDataPath + "/ana.pw";

        if (!File.Exists(path))
        {
            File.Create(path).Close();
        }

        //Writing
        using (StreamWriter sw = new StreamWriter(path, true))
        {
            // The writer opens in append mode, so each offline game adds one line to the queue.
            sw.WriteLine(Main.stat.ToString());
        }
    }

    /// <summary>
    /// Expects six space-separated integers in this order: score, the match-3 to match-6 counts and
    /// the highest combo, e.g. "120 4 1 0 0 3". Fewer fields throw on indexing, and non-numbers
    /// throw in int.Parse.
    /// </summary>
    public void SendAnalytics(string statString)
    {
        // Empty strings return here instead of reaching int.Parse.
        if (statString.Length == 0)
        {
            return;
        }

        string[] stats = statString.Split(' ');

        if (stats.Length > 0)
        {
            int score        = int.Parse(stats[0]);
            int match3       = int.Parse(stats[1]);
            int match4       = int.Parse(stats[2]);
            int match5       = int.Parse(stats[3]);
            int match6       = int.Parse(stats[4]);
            int highestCombo = int.Parse(stats[5]);

            string eventName = "Statistic";

            Dictionary<string, object> eventData = new Dictionary<string, object>();
            eventData.Add("Score", score);
            eventData.Add("Match3", match3);
            eventData.Add("Match4", match4);
            eventData.Add("Match5", match5);
            eventData.Add("Match6", match6);
            eventData.Add("HighestCombo", highestCombo);

            Analytics.CustomEvent(eventName, eventData);
        }
    }

    public void SendAnalyticsFromFile()
    {
        string path = Application.persistentDataPath + "/ana.pw";

        if (File.Exists(path))
        {
            using (StreamReader sr = new StreamReader(path))
            {
                // WriteLine ends each queued entry with a newline, so the last element of the
                // split is empty and SendAnalytics returns early on it.
                string[] statStrings = sr.ReadToEnd().Split('\n');

                foreach (string s in statStrings)
                {
                    SendAnalytics(s);
                }
            }

            // Reached only after every line has gone through SendAnalytics, so an exception while
            // sending leaves the file in place.
            File.Delete(path);
        }
    }

    public void SaveOrSendAnalytics()
    {
        // Offline, the current stats go to the queue file. Online, they are sent at once, and any
        // queued lines stay for SendAnalyticsFromFile.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            SaveAnalytics();
        }
        else
        {
            SendAnalytics(Main.stat.ToString());
        }
    }

    public void SendAnalyticsGYML()
    {
        string eventName = "GYML";
        Dictionary<string, object> eventData = new Dictionary<string, object>();
        eventData.Add("GYML", 1);

        Analytics.CustomEvent(eventName, eventData);
    }

    //<-- Save / Load game statistics

    public void CountSessions()
    {
        // The first call writes 1. Each later call reads the number and writes it back plus one,
        // so after three calls the file holds 3.
        string path = Application.persistentDataPath + "/ss.pw";

        if (!File.Exists(path))
        {
            File.Create(path).Close();

            using (StreamWriter sw = new StreamWriter(path, false))
            {
                sw.WriteLine(1);
            }
        }
        else
        {
            int c;
            
            using(StreamReader sr = new StreamReader(path))
            {
                c = int.Parse(sr.ReadLine());
            }

            using (StreamWriter sw = new StreamWriter(path, false))
            {
                sw.WriteLine(++c);
            }
        }
    }

    public int GetSessionsCount()
    {
        string path = Application.persistentDataPath + "/ss.pw";

        // Returns 0 before CountSessions has ever run.
        if (!File.Exists(path))
        {
            return 0;
        }

        int c;

        using (StreamReader sr = new StreamReader(path))
        {
            c = int.Parse(sr.ReadLine());
        }

        return c;
    }

    public int GetStar()
    {
        string path = Application.persistentDataPath + "/str.pw";

        // With no file, the count is 3 stars.
        if (!File.Exists(path))
        {
            return 3;
        }

        int c;

        using (StreamReader sr = new StreamReader(path))
        {
            c = int.Parse(sr.ReadLine());
        }

        return c;
    }

    public void SaveStar(int starLeft)
    {
        string path = Application.persistentDataPath + "/str.pw";

        if (!File.Exists(path))
        {
            File.Create(path).Close();
        }

        using (StreamWriter sw = new StreamWriter(path, false))
        {
            sw.WriteLine(starLeft);
        }
    }

    public void SaveLastRewardedRecordShare()
    {
        string path = Application.persistentDataPath + "/rwrc.pw";

        if (!File.Exists(path))
        {
            File.Create(path).Close();
        }

        using (StreamWriter sw = new StreamWriter(path, false))
        {
            // Written in the current culture's format, which DateTime.Parse in
            // GetLastRewardedRecordShare also reads.
            sw.WriteLine(DateTime.Now.ToString());
        }
    }

    public DateTime GetLastRewardedRecordShare()
    {
        string path = Application.persistentDataPath + "/rwrc.pw";

        if (!File.Exists(path))
        {
            // With no share on record, returns a time one tick after DateTime.MinValue.
            return new DateTime(1);
        }

        using (StreamReader sr = new StreamReader(path))
        {
            return DateTime.Parse(sr.ReadLine());
        }
    }

    public void SaveStat(string s)
    {
        string path = Application.persistentDataPath + "/stat.pw";

        if (!File.Exists(path))
        {
            File.Create(path).Close();
        }

        // StreamWriter(path) overwrites the file, so it holds only the latest statistics line.
        using (StreamWriter sw = new StreamWriter(path))
        {
            sw.WriteLine(Main.stat.ToString());
        }
    }

    /// <summary>
    /// Returns the first line, or an empty string when nothing was saved; SendAnalytics ignores an
    /// empty string.
    /// </summary>
    public string LoadStat()
    {
        string path = Application.persistentDataPath + "/stat.pw";

        if (!File.Exists(path))
        {
            return string.Empty;
        }

        using (StreamReader sr = new StreamReader(path))
        {
            return sr.ReadLine();
        }
    }

    public int GetBest()
    {
        string path = Application.persistentDataPath + "/best.pw";

        if (!File.Exists(path))
        {
            // Returns 0 when no best score has been saved.
            return 0;
        }

        using (StreamReader sr = new StreamReader(path))
        {
            return int.Parse(sr.ReadLine());
        }
    }

    public void SaveBest(int best)
    {
        string path = Application.persistentDataPath + "/best.pw";

        if (!File.Exists(path))
        {
            File.Create(path).Close();
        }

        // Overwrites the file, so it keeps a single value.
        using (StreamWriter sw = new StreamWriter(path))
        {
            sw.WriteLine(best.ToString());
        }
    }
}
