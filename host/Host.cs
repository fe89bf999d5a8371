using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: loads a scene (the prefabs under Assets/Resources/scenes/&lt;mode&gt;, in
/// file-name order, as its root objects) and runs the frame loop on typed commands, one a line:
/// click PATH [right] (PATH#N: the N-th of several buttons of one name), wait SECONDS, drag X1 Y1 X2 Y2, key NAME [SECONDS],
/// wheel AMOUNT, type PATH VALUE, contact A B, show, quit.
/// </summary>
public static class Host
{
    public static int Main(string[] args)
    {
        LoadScene(args.Length > 0 ? args[0] : "game");
        string line;
        while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit")
            {
                break;
            }
            string output = Execute(line);
            if (!string.IsNullOrEmpty(output))
            {
                Console.WriteLine(output);
            }
        }
        return 0;
    }

    /// <summary>"game" or "editor"; the editor's scene is also what LoadScene("EditorDraw") brings back.</summary>
    public static void LoadScene(string mode)
    {
        Application.platform = mode == "editor" ? RuntimePlatform.WindowsEditor : RuntimePlatform.Android;
        SceneManager.SceneLoader = scene => Instantiate(scene == "EditorDraw" ? "editor" : "game");
        Instantiate(mode);
        EngineLoop.Frame();
    }

    private static void Instantiate(string mode)
    {
        foreach (GameObject prefab in Resources.LoadAll<GameObject>("scenes/" + mode))
        {
            UnityEngine.Object.Instantiate(prefab).name = prefab.name;
        }
    }

    public static string Execute(string commandLine)
    {
        string[] words = commandLine.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return null;
        }
        string rest = commandLine.Trim().Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "click":
                bool right = rest.EndsWith(" right");
                string path = right ? rest.Substring(0, rest.Length - " right".Length).Trim() : rest;
                GameObject target = Find(path);
                return null != target && EngineLoop.Click(target, right ? 1 : 0) ? null : "no active object " + path;
            case "wait":
                EngineLoop.Run(Number(words[1]));
                return null;
            case "drag":
                Drag(new Vector3(Number(words[1]), Number(words[2])), new Vector3(Number(words[3]), Number(words[4])));
                return null;
            case "key":
                KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
                Input.SetKey(key, true);
                EngineLoop.Run(words.Length > 2 ? Number(words[2]) : 1f / 60f);
                Input.SetKey(key, false);
                EngineLoop.Frame();
                return null;
            case "wheel":
                Input.SetScrollWheel(Number(words[1]));
                EngineLoop.Frame();
                return null;
            case "type":
                GameObject field = GameObject.Find(words[1]);
                string value = rest.Substring(words[1].Length).Trim();
                if (null == field)
                {
                    return "no active object " + words[1];
                }
                // As the engine's event system does, an exception thrown by a change listener is logged and play goes on.
                try
                {
                    if (null != field.GetComponent<InputField>())
                    {
                        field.GetComponent<InputField>().text = value;
                    }
                    else if (null != field.GetComponent<Dropdown>())
                    {
                        field.GetComponent<Dropdown>().value = (int)Number(value);
                    }
                    else if (null != field.GetComponent<Slider>())
                    {
                        field.GetComponent<Slider>().value = Number(value);
                    }
                    else
                    {
                        return "no input field, dropdown or slider at " + words[1];
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("Exception: " + e);
                }
                EngineLoop.Frame();
                return null;
            case "contact":
                GameObject a = GameObject.Find(words[1]), b = GameObject.Find(words[2]);
                if (null == a || null == b)
                {
                    return "no active object " + (null == a ? words[1] : words[2]);
                }
                EngineLoop.Contact(a, b);
                EngineLoop.Frame();
                return null;
            case "show":
                return Show();
            default:
                return "unknown command " + words[0];
        }
    }

    /// <summary>GameObject.Find, where "PATH#N" is the N-th (from 0) active child of that name, as `show` numbers them.</summary>
    private static GameObject Find(string path)
    {
        int hash = path.LastIndexOf('#'), slash = path.LastIndexOf('/');
        if (hash < 0 || slash < 0)
        {
            return GameObject.Find(path);
        }
        GameObject parent = GameObject.Find(path.Substring(0, slash));
        string name = path.Substring(slash + 1, hash - slash - 1);
        int index = int.Parse(path.Substring(hash + 1), CultureInfo.InvariantCulture);
        Transform[] same = null == parent ? new Transform[0]
            : parent.transform.Cast<Transform>().Where(c => c.name == name && c.gameObject.activeSelf).ToArray();
        return index < same.Length ? same[index].gameObject : null;
    }

    private static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>A mouse line: press at the start, move in steps, release at the end.</summary>
    public static void Drag(Vector3 from, Vector3 to)
    {
        const int steps = 10;
        Input.SetMousePosition(from);
        Input.SetMouseButton(0, true);
        EngineLoop.Frame();
        for (int i = 1; i <= steps; i++)
        {
            Input.SetMousePosition(Vector3.Lerp(from, to, (float)i / steps));
            EngineLoop.Frame();
        }
        Input.SetMouseButton(0, false);
        EngineLoop.Frame();
    }

    /// <summary>The screen, as text: the active objects under the roots, with their Text contents.</summary>
    public static string Show()
    {
        var text = new StringBuilder();
        foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => null == t.parent))
        {
            Show(root, 0, text);
        }
        return text.ToString().TrimEnd();
    }

    private static void Show(Transform node, int depth, StringBuilder text)
    {
        text.Append(' ', depth * 2).Append(node.name);
        // Buttons of one name are told apart by their number and their picture.
        if (null != node.parent && null != node.GetComponent<Button>())
        {
            int same = node.parent.Cast<Transform>().Count(c => c.name == node.name && c.gameObject.activeSelf);
            if (same > 1)
            {
                text.Append('#').Append(node.parent.Cast<Transform>().Where(c => c.name == node.name && c.gameObject.activeSelf).ToList().IndexOf(node));
            }
            Image picture = node.GetComponent<Image>();
            if (null != picture && null != picture.sprite)
            {
                text.Append(" [").Append(picture.sprite.name).Append(']');
            }
        }
        Text label = node.GetComponent<Text>();
        if (null != label && !string.IsNullOrEmpty(label.text))
        {
            text.Append(": \"").Append(label.text).Append('"');
        }
        text.AppendLine();
        foreach (Transform child in node)
        {
            if (child.gameObject.activeSelf)
            {
                Show(child, depth + 1, text);
            }
        }
    }
}
