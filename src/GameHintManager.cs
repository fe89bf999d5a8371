/*
 * Records the player's slices as timed hint lines and redraws stored hints. OnSliceEnd turns each
 * new slice path into a line with points and a time offset from startTime. UpdateHint replaces the
 * list from a config and hands it to HintTools, which draws it under a fresh HintRoot object; the
 * line renderers it makes are kept in hintRootLine. DeleteLastHint removes the newest drawn line
 * and the newest hint together, then redraws.
 */
using static ChapterConfig.GameHintConfig;
using ChapterConfig;
using static ChapterConfig.GameItemConfig;
using com.puzzle.minigame.bases;
using com.puzzle.minigame.tools;

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameHintManager : MonoSingleton<GameHintManager>
{
    public float startTime;
    public List<line> hints = new List<line>();
    List<Vector2D> lastSlicePoints = new List<Vector2D>();
    void Start()
    {

        //recreate the root
        RecreateHintRoot();
    }
    public void OnSliceEnd(Slice2D slice)
    {
        //obtain all piece
        if (slice.gameObjects.Count > 0)
        {
            foreach (GameObject go in slice.gameObjects)
            {
                GameObject.Destroy(go.GetComponent<GameItemOperation>());
            }
        }
        // Both set differences must be empty for the slices to count as equal, so order and
        // repeated points are ignored, and an identical slice adds no hint.
        int onlyInLast = lastSlicePoints.Except(slice.slice).Count();
        int onlyInNew = slice.slice.Except(lastSlicePoints).Count();
        if (onlyInLast == 0 && onlyInNew == 0)
        {
            return;
        }
        //start
        lastSlicePoints = slice.slice;

        List<Vector2> points = new List<Vector2>();
        foreach (Vector2D p in slice.slice)
        {
            points.Add(new Vector2((float)p.x, (float)p.y));
        }
        line hintLine = new line();
        hintLine.points = points.ToArray();
        //和前一笔的间隔时间
        float timeLine = Time.time - startTime;
        // Rounds to two decimals through text, so 3.14159 becomes "3.14" and then 3.14.
        timeLine = float.Parse(timeLine.ToString("f2"));

        hintLine.timeLine = timeLine;
        this.hints.Add(hintLine);
    }

    void UpdateHint()
    {
        RecreateHintRoot();
        HintTools.ShowHint(hints, hintRoot);
        hintRootLine = HintTools.hintRootLine;
    }
    public void UpdateHint(GameHintConfig config)
    {
        this.hints = config.lines;
        UpdateHint();
    }
    public static List<LineRenderer> hintRootLine = new List<LineRenderer>();
    public static Transform hintRoot;
    public static bool DeleteLastHint()
    {
        // Lines are found by the name hintLine_ plus an index, so the newest drawn line must carry
        // index Count - 1 for it to be found.
        GameObject line = GameObject.Find("hintLine_" + (hintRootLine.Count - 1));
        if (null != line)
        {
            GameObject.Destroy(line);
            hintRootLine.RemoveAt(hintRootLine.Count - 1);
            // The hint list is trimmed in step with the drawn lines, so the two lists keep the
            // same length.
            MonoSingleton<GameHintManager>.instance.hints.RemoveAt(MonoSingleton<GameHintManager>.instance.hints.Count - 1);
        }
        else
            return false;
        MonoSingleton<GameHintManager>.instance.UpdateHint();
        return true;
    }
    public void ClearHint()
    {
        RecreateHintRoot();
        this.hints = new List<line>();
    }

    void RecreateHintRoot()
    {
        if (null != hintRoot)
        {
            // Destroying the old root also destroys its line renderers, so the static list is
            // reset along with it.
            GameObject.Destroy(hintRoot.gameObject);
            hintRootLine = new List<LineRenderer>();
        }
        hintRoot = new GameObject("HintRoot").transform;
    }
    protected override void Init()
    {
    }

    protected override void DisInit()
    {
    }
}
