/*
 * Debug helpers that log the hierarchy, loaded objects, components and the object under a click,
 * plus two text helpers. AddStrToFile filters a string and stores it once in save.txt under
 * persistentDataPath. SearchFont fills the static mainFont, which AddText uses when it has to
 * create a Text component on a GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class ZZTool : MonoBehaviour
{
	//定义一个基础字体
    public static Font mainFont; 
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

#region 逐级遍历所有的物体
    //逐级遍历所有的物体
    public static void RecursiveAllObjs(Transform parent)
    {
        // Depth-first: each child is logged with its parent's name, then its own subtree, before
        // the next sibling. The starting transform itself is not logged.
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
   
            Debug.Log("yy   " + parent.name + "   " + child.gameObject.name + "  " + child.gameObject.activeSelf  + "  " + child.localPosition);

            if (child.childCount > 0)
            {
                RecursiveAllObjs(child);
            }
        }
    }

    public static void GetAllActiveGameobject ()
    {
        // Returns only active objects in loaded scenes, unlike GetAllGameobject below, which also
        // lists inactive objects and loaded assets.
        GameObject[] objs = (GameObject[])GameObject.FindObjectsOfType (typeof(GameObject));    //活动的物体
        foreach (GameObject o in objs)
        {
            Debug.Log ("yy " + o.gameObject.name);
        }
    }
    public static void GetAllGameobject ()
    {
        GameObject[] dObjs = (GameObject[])(UnityEngine.Resources.FindObjectsOfTypeAll(typeof(GameObject)));
        foreach (GameObject o in dObjs)
        {
            Debug.Log ("yy " + o.gameObject.name);
        }
    }

    public static void GetBindCmpsType (Transform trans) //获取物体上的所有组件
    {
        // Transform is itself a Component, so it is always among those logged.
        Component[] components = trans.GetComponents<Component>();
        foreach(Component cmp in components)
        {
            Debug.Log ("Cmp type " + cmp.gameObject.name + "  " + cmp.GetType());
        }
    }

    public static void GetClickObject ()
    {
        // Must be polled every frame. A mouse press counts only on its first frame, while
        // touchCount stays above zero on every frame a finger is down. Camera.main must exist, and
        // only objects with 3D colliders are hit.
        if (Input.GetMouseButtonDown (0) || Input.touchCount > 0)
        {
            RaycastHit hit;

            if (Physics.Raycast (Camera.main.ScreenPointToRay (Input.mousePosition),out hit))  //把触摸屏幕位置的坐标转换为射线Ray。
            {
                Debug.Log ("hit....Camera：" + hit.collider.gameObject.name);
            }
        }
    }
#endregion
#region 逐行保存数据,用#分割
    public static void AddStrToFile (string str)
    {
        // Rejects pure digits such as 123, and number-like strings such as 3.5, -, . and the empty
        // string, since the second pattern lets every part be absent. It also rejects any string
        // without a Latin letter.
        if(!string.IsNullOrEmpty(Regex.Match(str, @"^\d+$").ToString()))
        {
            return ;
        }
        if(Regex.IsMatch(str, @"^[+-]?\d*[.]?\d*$"))
        {
            return ;
        }
        Regex re = new Regex("[a-zA-Z]");
        if (!re.IsMatch(str))
        {
            return ;
        }
        string path = Application.persistentDataPath + "/save.txt";
        // Stores each string once, followed by # and a newline. The check is by substring, so
        // Start is not stored once Start Game is.
        if (!File.Exists(path) || !File.ReadAllText(path, System.Text.Encoding.UTF8).Contains(str))
            File.AppendAllText(path, str + "#\n", System.Text.Encoding.UTF8);
        
        
        string value = "";
        if (File.Exists(path))
        {
            value = File.ReadAllText(path, System.Text.Encoding.UTF8);
        }
        if (!value.Contains(str))
        {
            File.WriteAllText(path, value + "#\n" + str, System.Text.Encoding.UTF8);
        }

        string byteValue = "";
        if (File.Exists(path))
        {
            byte[] bytes = File.ReadAllBytes(path);
            byteValue = System.Text.Encoding.UTF8.GetString(bytes);
        }
        if (!byteValue.Contains(str))
        {
            byteValue = byteValue + "#\n" + str;
            byte[] valueBytes = System.Text.Encoding.UTF8.GetBytes(byteValue);
            File.WriteAllBytes(path, valueBytes);
        }
    }

    //搜索游戏中使用的字体，取找到的第一个
    public static void SearchFont()
    {
        // FindObjectsOfTypeAll gives no defined order, so which font is picked may vary. mainFont
        // stays null if no font is loaded.
        if (mainFont == null)
        {
            var allFonts = Resources.FindObjectsOfTypeAll(typeof(Font));
            if (allFonts.Length > 0)
            {
                mainFont = allFonts[0] as Font;
            }
        }
    }

    public static IEnumerator AddText (string str, GameObject TextGo, int size = 24)
    {
        // Waits one frame before touching the target.
        yield return null;

        var yColor = new Color( 0.325f, 0.137f, 0.078f, 1 );
        Text cmp_text = TextGo.GetComponent<Text>();
        // Font, overflow, alignment, style, the fixed color and size are set only on a newly added
        // Text. An existing Text keeps its own settings, and only its text changes.
        if (cmp_text == null)
        {
            cmp_text = TextGo.AddComponent<Text>();
            if (mainFont == null)
                SearchFont();
            cmp_text.font = mainFont;
            cmp_text.horizontalOverflow = HorizontalWrapMode.Overflow;
            cmp_text.alignment = TextAnchor.UpperLeft;
            cmp_text.fontStyle = FontStyle.Normal;
            cmp_text.color = yColor;
            cmp_text.fontSize = size;
        }

        cmp_text.text = str;
    }
    #endregion
}
