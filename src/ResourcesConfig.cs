/*
 * Keeps a name-indexed table of the goods prefabs under Resources prefabs/goods and manages the
 * Rigidbody2D mass of each. Start fills the table and gives each prefab a fully frozen Rigidbody2D
 * if it lacks one. It then reads massConfig.csv from StreamingAssets through LoadMass and finally
 * waits for GameItemOperation.InitBasicForce. SaveMass writes the current masses back to the same
 * file as name,mass lines.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using com.puzzle.minigame.bases;

public class ResourcesConfig : MonoSingleton<ResourcesConfig>
{
    private string massConfigPath;
    private Dictionary<string, GameObject> resourcesItems = new Dictionary<string, GameObject>();

    private IEnumerator Start()
    {
        Object[] objs = Resources.LoadAll("prefabs/goods", typeof(GameObject));
        foreach (var obj in objs)
        {
            var go = obj as GameObject;
            if (!go.GetComponent<Rigidbody2D>())
            {
                go.AddComponent<Rigidbody2D>();
                go.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
            }
            // When two prefabs share a name, the first one loaded is kept.
            if (!resourcesItems.ContainsKey(obj.name))
            {
                resourcesItems.Add(obj.name, go);
            }
        }
        massConfigPath = Application.streamingAssetsPath + "/massConfig.csv";
        yield return LoadMass();
    }

    /// <summary>
    /// Returns 0 for a name not in the table.
    /// </summary>
    public float GetBasicMass(string resourcesName) {

        if (resourcesItems.ContainsKey(resourcesName)) {
            return resourcesItems[resourcesName].GetComponent<Rigidbody2D>().mass;
        }
        return 0f;
    }

    /// <summary>
    /// When by is true, mass is added to the current value; when false, mass replaces it. Unknown
    /// names are ignored.
    /// </summary>
    public void ChangeMass(string resourcesName, float mass, bool by)
    {
        if (!resourcesItems.ContainsKey(resourcesName))
        {
            return;
        }
        if (by)
        {
            resourcesItems[resourcesName].GetComponent<Rigidbody2D>().mass += mass;
        }
        else
        {
            resourcesItems[resourcesName].GetComponent<Rigidbody2D>().mass = mass;
        }
        // The result is cast to int, dropping any fraction: setting 2.7 gives 2, and adding 1.5 to
        // 3 gives 4.
        resourcesItems[resourcesName].GetComponent<Rigidbody2D>().mass = (int)resourcesItems[resourcesName].GetComponent<Rigidbody2D>().mass;
        if (null != GameItemOperation.select)
        {
            //更新ui信息
            LevelEditorManager.UpdateMassInformation(resourcesItems[resourcesName].GetComponent<Rigidbody2D>().mass, GameItemOperation.select.GetCurrentMass());
        }
    }

    public void SaveMass()
    {
        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<string, GameObject> pair in resourcesItems)
        {
            // Writes one CRLF-terminated name,mass line per prefab; the final CRLF is trimmed
            // before writing.
            sb.AppendFormat("{0},{1}\r\n", pair.Value.name, pair.Value.GetComponent<Rigidbody2D>().mass);
        }

        // File.Create overwrites any existing file at this path.
        using (StreamWriter sw = new StreamWriter(File.Create(massConfigPath))) {
            sw.Write(sb.ToString().TrimEnd("\r\n".ToCharArray()));
        }
        LevelEditorManager.ShowEditorHint("保存重力配置成功");
        Debug.Log("[ResourecsConfig]保存重力配置成功");
    }


    private IEnumerator LoadMass()
    {
        using (var www = new WWW(massConfigPath))
        {
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                string[] lineSeparator = new string[] { "\r\n" };
                // Splits lines on CRLF and drops empty ones. Each line's first field is the name
                // and its second is the mass, applied as an absolute value.
                string[] lines = www.text.Split(lineSeparator, System.StringSplitOptions.RemoveEmptyEntries);
                string[] sp = new string[] { "," };
                foreach (string line in lines)
                {
                    string[] massData = line.Split(sp, System.StringSplitOptions.RemoveEmptyEntries);
                    ChangeMass(massData[0], float.Parse(massData[1]), false);
                }
            }
        }
        // Runs after the masses are applied, and also when the file could not be read.
        yield return StartCoroutine(GameItemOperation.InitBasicForce());
        yield return null;
    }

    protected override void Init()
    {
        
    }

    protected override void DisInit()
    {
        
    }
}
