/*
 * Draws hint lines from chapter config as LineRenderer objects and plays a looping finger sprite
 * along part of a cut path. CutHint hands a point list to the slicer controller, which performs
 * the cut itself. All state is static: the lines collected in hintRootLine and the single finger
 * object persist across calls until Clear destroys them.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using com.puzzle.minigame.framework.models;
using com.puzzle.minigame.bases;
using com.puzzle.minigame.game;
using com.puzzle.minigame.manager;

public class HintTools : MonoBehaviour
{
    /// <summary>
    /// Every line made by the single-line ShowHint is appended here. The list-taking ShowHint and
    /// Clear both replace this field with a fresh list.
    /// </summary>
    public static List<LineRenderer> hintRootLine = new List<LineRenderer>();


    /// <summary>
    /// AnimFollowHint destroys the previous finger before making another, so one finger animates
    /// per call.
    /// </summary>
    private static GameObject spriteFinger;

    /// <summary>
    /// hint的类，使用Slicer2D来模拟切割
    /// </summary>
    /// <param name="pointsList"> 切割路径点</param>
    public static void CutHint(List<Vector2> pointsList)
    {
        Slicer2DController.instance.ComplexSlice(pointsList);
    }

    public static void ShowHint(List<ChapterConfig.GameHintConfig.line> hints, Transform root)
    {
        int index = 0;
        // Resets the tracked list before drawing this batch. Names are numbered only for lines
        // actually drawn, so three hints with a null second entry become hintLine_0 and
        // hintLine_1.
        hintRootLine = new List<LineRenderer>();
        foreach (var hint in hints)
        {
            var hintline = ShowHint(hint, root);
            if (null != hintline)
                hintline.name = "hintLine_" + index++;
        }
    }

    public static GameObject ShowHint(ChapterConfig.GameHintConfig.line line, Transform root = null)
    {
        if (null == line)
            return null;
        GameObject lineGameObject = GameObject.Instantiate(Resources.Load("levelEditor/Prefab/lineObj") as GameObject);
        // Assigns a copy of the material, so changing this line's texture scale does not alter
        // other objects that share the prefab's material.
        lineGameObject.GetComponent<Renderer>().material = new Material(lineGameObject.GetComponent<Renderer>().material);
        lineGameObject.GetComponent<Renderer>().material.SetTextureScale("_MainTex",new Vector2(1.5f, 0.5f));
        if (null == root)
        {
            // With no root, the line is handed to CutGameGit's AddGoods instead of being parented
            // to a given transform.
            CutGameGit.instance.AddGoods(lineGameObject);
        }
        else
        {
            lineGameObject.transform.SetParent(root);
        }

        LineRenderer lineRenderer = lineGameObject.GetComponent<LineRenderer>();
        var points = new List<Vector3>();
        // SetPositions takes Vector3 values, so each config point is gathered into a Vector3 list.
        // positionCount is set to the same length first, so every point is drawn.
        foreach (var point in line.points)
        {
            points.Add(point);
        }

        lineRenderer.positionCount = line.points.Length;
        lineRenderer.SetPositions(points.ToArray());
        hintRootLine.Add(lineRenderer);
        Model<LayerManager>.Instance.SetLayer(lineRenderer, LayerGroup.UILayer, true);
        return lineGameObject;
    }

    public static void AnimFollowHint(Vector2[] path, string iconPath, string fileName, float duration = 2f, float startPercent = 0f, float endPercent = 1f)
    {
        if (path.Length == 0)
        {
            return;
        }

        Sprite sprite = MonoSingleton<PoolManager>.instance.LoadSprite(iconPath, fileName);
        // A failed load shows no finger.
        if (null == sprite)
        {
            return;
        }

        List<Vector3> list = new List<Vector3>();

        int startIndex = 0;
        int endIndex = path.Length;
        startPercent = Mathf.Clamp(startPercent, 0, 1);
        endPercent = Mathf.Clamp(endPercent, 0, 1);
        if (startPercent < endPercent)
        {
            // Start rounds down and end up, so the slice holds at least one point; with 10 points
            // and 0.2 to 0.8 it takes points 2 to 7. When start is not below end the whole path is used.
            startIndex = Mathf.FloorToInt(path.Length * startPercent);
            endIndex = Mathf.CeilToInt(path.Length * endPercent);
        }

        for (int i = startIndex; i < endIndex; i++)
        {
            list.Add(path[i]);
        }

        // Replaces the finger from an earlier call before building the new one.
        Destroy(spriteFinger);
        spriteFinger = new GameObject();
        CutGameGit.instance.AddGoods(spriteFinger);
        spriteFinger.transform.localScale = Vector3.one * 0.65f;
        var spriteRenderer = spriteFinger.AddComponent<SpriteRenderer>();
        spriteRenderer.sprite = sprite;
        Model<LayerManager>.Instance.SetLayer(spriteRenderer, LayerGroup.UILayer, true);
        // The finger starts fully transparent at the first point of the slice. The sequence fades
        // it in over 0.2 s, moves it along the slice for duration seconds, fades it out over 0.5
        // s, then repeats without end.
        spriteRenderer.color = new Color(1, 1, 1, 0);
        spriteFinger.transform.position = list[0];
        Sequence sequence = DOTween.Sequence();
        sequence.Append(spriteRenderer.DOFade(1, 0.2f));
        sequence.Append(spriteFinger.transform
            .DOPath(list.ToArray(), duration, PathType.Linear, PathMode.TopDown2D, 10));
        sequence.Append(spriteRenderer.DOFade(0, 0.5f));
        sequence.SetLoops(-1);
        // SetUpdate(true) runs the sequence on unscaled time, so it keeps playing while
        // Time.timeScale is 0.
        sequence.SetUpdate(true);
    }

    private static void ClearAnimObj()
    {
        Destroy(spriteFinger);
    }

    public static void Clear()
    {
        ClearAnimObj();
        foreach (var root in hintRootLine)
        {
            if (null != root)
                Destroy(root.gameObject);
        }

        // Destroys each tracked line object still alive, skipping ones already destroyed
        // elsewhere, then starts an empty list.
        hintRootLine = new List<LineRenderer>();
    }
}
