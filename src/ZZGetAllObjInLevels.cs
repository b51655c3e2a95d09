/*
 * Visits every scene in the build list in turn and records UI Text strings that contain a Latin
 * letter. A single persistent instance runs the GetAllLevel coroutine, which loads each scene,
 * waits, and scans every GameObject in memory through GetAllGameobject and GetBindCmpsType.
 * Matches go to text.txt as raw text and to Scene.txt with scene and object names, both under
 * persistentDataPath. The remaining helpers keep the same kind of deduplicated log in line-based
 * or byte-based files.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.IO;
using System.Text.RegularExpressions;

public class ZZGetAllObjInLevels : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to start. Unity's overloaded bool makes a destroyed instance count
    /// as absent.
    /// </summary>
    public static ZZGetAllObjInLevels Link { get; private set; }

    // Start is called before the first frame update
    void Start()
    {
        Debug.Log ("GetAllObjInLevels  " + gameObject.name);
        // The copy that a reload of the first scene brings leaves the scan to the one running.
        if (Link)
        {
            Destroy(gameObject);
            return;
        }
        Link = this;
        // Only an object named GetAllObjInLevels survives loads. Otherwise the first LoadScene in
        // GetAllLevel destroys this object, and its coroutine stops after the first scene.
        if(GameObject.Find( "GetAllObjInLevels"))
            DontDestroyOnLoad(transform.gameObject);
        StartCoroutine (GetAllLevel ());
    }

    public void BeginGetLevel ()
    {
        // Starts a new pass from scene 0. A pass that is already running is not stopped.
        StartCoroutine (GetAllLevel ());
    }
    public IEnumerator GetAllLevel()
    {
        int levelCount = SceneManager.sceneCountInBuildSettings;
        Debug.Log ("levelCount：" + levelCount);
        // Each scene takes about seven seconds: two after the load request before scanning, and
        // five after. LoadScene completes only on a later frame, so the first wait lets the new
        // scene appear first.
        for(int i = 0;i < levelCount;i ++)
        {
            SceneManager.LoadScene(i);
            yield return new WaitForSeconds(2f);
            Debug.Log("i====>" + i + "，level===>" + SceneManager.GetActiveScene().name);
            
            GetAllGameobject();

            yield return new WaitForSeconds(5f);
        }
    }

#region 获取引擎里所有的物体
    public static void GetAllGameobject ()
    {
        // Besides scene objects this returns inactive ones, DontDestroyOnLoad objects and loaded
        // prefab assets, and all of them are logged under the active scene's name.
        GameObject[] dObjs = (GameObject[])UnityEngine.Resources.FindObjectsOfTypeAll(typeof(GameObject));  //卡顿
        foreach (GameObject o in dObjs)
        {
            GetBindCmpsType (o.transform);
        }
    }

    public static void GetBindCmpsType (Transform trans)
    {
        //使用正则表达式判断字符串中是否含有英文字母
        Text text1 = trans.GetComponent<Text>();
        // Only legacy UnityEngine.UI.Text is read. One Latin letter anywhere is enough: Level 3
        // matches, 123 does not.
        if(text1 != null)
        {
            string str1 = text1.text;
            Regex re = new Regex("[a-zA-Z]");
            if (re.IsMatch(str1))
            {
                string msg = "ThisLevel：" + SceneManager.GetActiveScene().name + "，Have Cmt GameObj Name：" + trans.gameObject.name + "，The Text：" + text1.text;
                // The raw text goes to text.txt, and the line naming the scene and object goes to
                // Scene.txt.
                WriteTextForAll(text1.text);
                ReadTextForAll(msg);
            }
        }
    }

    public static void ReadTextForAll(string mtext)
    {
        // Writes rather than reads. The whole file is loaded, and if mtext is not a substring of
        // it, the file is rewritten with #, a newline and mtext added. So Play is skipped once
        // Play Again is stored, and the first entry starts the file with #.
        string path = Application.persistentDataPath + "/Scene.txt";
        string value = "";
        if (File.Exists(path))
        {
            value = File.ReadAllText(path, System.Text.Encoding.UTF8);
        }
        if (!value.Contains(mtext))
        {
            File.WriteAllText(path, value + "#\n" + mtext, System.Text.Encoding.UTF8);
        }
    }
    public static void WriteTextForAll(string str)
    {
        // Same substring check and rewrite as ReadTextForAll, into text.txt.
        string path = Application.persistentDataPath + "/text.txt";
        
        string value = "";
        if (File.Exists(path))
        {
            value = File.ReadAllText(path, System.Text.Encoding.UTF8);
        }
        if (!value.Contains(str))
        {
            File.WriteAllText(path, value + "#\n" + str, System.Text.Encoding.UTF8);
        }
    }
    
    public static void ReadTextForLines (string mtext)
    {
        // Entries end in # and count as duplicates only when a whole line is equal, so Play and
        // Play Again are both kept. Text with a line break spans several lines, never equals one
        // of them, and is added again on each call. Every write reads and rewrites the full file.
        mtext = mtext + "#";
        string path = Application.persistentDataPath + "/SceneLines.txt";
        string[] rdLines;
        if (File.Exists(path))
        {
            rdLines = File.ReadAllLines(path, System.Text.Encoding.UTF8);
            foreach(var tt in rdLines)            
            {
                if(tt == mtext)
                    return;
            }
            string[] strLines = new string[rdLines.Length + 1];
            rdLines.CopyTo(strLines, 0);
            strLines[rdLines.Length] = mtext;

            File.WriteAllLines(path, strLines, System.Text.Encoding.UTF8);
        }
        else
        {
            File.WriteAllLines(path, new string[]{mtext}, System.Text.Encoding.UTF8);
        }
    }

    public static void WriteTextForLines (string str)
    {
        str = str + "#";
        // Same line-based scheme as ReadTextForLines, into textLine.txt.
        string path = Application.persistentDataPath + "/textLine.txt";
        string[] rdLines;
        if (File.Exists(path))
        {
            rdLines = File.ReadAllLines(path, System.Text.Encoding.UTF8);
            foreach(var tt in rdLines)            
            {
                if(tt == str)
                    return;
            }
            string[] strLines = new string[rdLines.Length + 1];
            rdLines.CopyTo(strLines, 0);
            strLines[rdLines.Length] = str;

            File.WriteAllLines(path, strLines, System.Text.Encoding.UTF8);
        }
        else
        {
            File.WriteAllLines(path, new string[]{str}, System.Text.Encoding.UTF8);
        }
    }

    public static void ReadTextForBytes(string mtext)
    {
        // Same substring rule and # and newline separator as ReadTextForAll, but through raw bytes
        // decoded and encoded as UTF-8.
        string path = Application.persistentDataPath + "/SceneBytes.txt";
        string value = "";
        if (File.Exists(path))
        {
            byte[] bytes = File.ReadAllBytes(path);
            value = System.Text.Encoding.UTF8.GetString(bytes);
        }
        if (!value.Contains(mtext))
        {
            value = value + "#\n" + mtext;
            byte[] valueBytes = System.Text.Encoding.UTF8.GetBytes(value);
            File.WriteAllBytes(path, valueBytes);
        }
    }
     public static void WriteTextForBytes(string str)
    {
        // Byte-based counterpart of WriteTextForAll, for textBytes.txt.
        string path = Application.persistentDataPath + "/textBytes.txt";
        string value = "";
        if (File.Exists(path))
        {
            byte[] bytes = File.ReadAllBytes(path);
            value = System.Text.Encoding.UTF8.GetString(bytes);
        }
        if (!value.Contains(str))
        {
            value = value + "#\n" + str;
            byte[] valueBytes = System.Text.Encoding.UTF8.GetBytes(value);
            File.WriteAllBytes(path, valueBytes);
        }
    }

#endregion
}
