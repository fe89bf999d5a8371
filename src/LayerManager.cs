using System;
using System.Collections.Generic;
using com.puzzle.minigame.framework.models;
using UnityEngine;

/// <summary>
/// Draw order of the views and sprites. Each LayerGroup is a sorting layer; the views' canvases
/// in a group take increasing sorting orders as they open, so the newest view is on top, and
/// give them back when they close.
/// </summary>
public class LayerManager : Model<LayerManager>
{
    /// <summary>
    /// One group: its sorting layer and the canvases placed in it.
    /// </summary>
    public class LayerGroupInfo
    {
        public string sortingLayerName;
        /// <summary>
        /// The highest sorting order held by a canvas of the group; 0 when it holds none.
        /// </summary>
        public int maxOrder;
        public List<Canvas> canvases = new List<Canvas>();

        public LayerGroupInfo(string sortingLayerName)
        {
            this.sortingLayerName = sortingLayerName;
        }

        /// <summary>
        /// Drops the closed (destroyed) canvases and finds the top order again.
        /// </summary>
        public void Refresh()
        {
            canvases.RemoveAll(c => c == null);
            maxOrder = 0;
            foreach (Canvas canvas in canvases)
            {
                maxOrder = Mathf.Max(maxOrder, canvas.sortingOrder);
            }
        }
    }

    /// <summary>
    /// The views open in the Default group; PopView moves a popup to UILayer.
    /// </summary>
    private const LayerGroup ViewGroup = LayerGroup.Default;

    public Dictionary<LayerGroup, LayerGroupInfo> layerGroup;

    public LayerManager()
    {
        // The table exists from the start, so layerGroup[group] can be read before Init.
        Init();
    }

    /// <summary>
    /// Builds the table of groups afresh, each with no canvas.
    /// </summary>
    public void Init()
    {
        layerGroup = new Dictionary<LayerGroup, LayerGroupInfo>();
        foreach (LayerGroup group in Enum.GetValues(typeof(LayerGroup)))
        {
            layerGroup.Add(group, new LayerGroupInfo(SortingLayerName(group)));
        }
    }

    /// <summary>
    /// A view's canvas was just built: it goes above every view already open.
    /// </summary>
    public void GameViewOnCreate(Canvas canvas)
    {
        if (null == canvas)
        {
            return;
        }
        PutOnTop(canvas, ViewGroup);
    }

    /// <summary>
    /// A view is closing: its canvas gives back its order.
    /// </summary>
    public void GameViewOnClose(Canvas canvas)
    {
        if (null == canvas)
        {
            return;
        }
        Release(canvas);
    }

    /// <summary>
    /// Puts the canvas on the group's sorting layer; with top, above everything in the group.
    /// </summary>
    public void SetLayer(Canvas canvas, LayerGroup group, bool top = false)
    {
        if (null == canvas)
        {
            return;
        }
        if (top)
        {
            PutOnTop(canvas, group);
            return;
        }
        Release(canvas);
        LayerGroupInfo info = GetGroup(group);
        canvas.sortingLayerName = info.sortingLayerName;
        info.canvases.Add(canvas);
        info.Refresh();
    }

    /// <summary>
    /// Puts the renderer on the group's sorting layer at that order.
    /// </summary>
    public void SetLayer(Renderer renderer, LayerGroup group, int order)
    {
        if (null == renderer)
        {
            return;
        }
        renderer.sortingLayerName = GetGroup(group).sortingLayerName;
        renderer.sortingOrder = order;
    }

    /// <summary>
    /// Puts the renderer on the group's sorting layer; with top, above every canvas of the group.
    /// </summary>
    public void SetLayer(Renderer renderer, LayerGroup group, bool top)
    {
        if (null == renderer)
        {
            return;
        }
        LayerGroupInfo info = GetGroup(group);
        info.Refresh();
        SetLayer(renderer, group, top ? info.maxOrder + 1 : renderer.sortingOrder);
    }

    private void PutOnTop(Canvas canvas, LayerGroup group)
    {
        Release(canvas);
        LayerGroupInfo info = GetGroup(group);
        info.Refresh();
        canvas.sortingLayerName = info.sortingLayerName;
        canvas.sortingOrder = info.maxOrder + 1;
        info.canvases.Add(canvas);
        info.maxOrder = canvas.sortingOrder;
    }

    private void Release(Canvas canvas)
    {
        foreach (LayerGroupInfo info in layerGroup.Values)
        {
            if (info.canvases.Remove(canvas))
            {
                info.Refresh();
            }
        }
    }

    private LayerGroupInfo GetGroup(LayerGroup group)
    {
        return layerGroup[group];
    }

    /// <summary>
    /// The project's sorting layers: UILayer is the "UI" layer the level editor also draws on;
    /// the others are named after their group.
    /// </summary>
    private static string SortingLayerName(LayerGroup group)
    {
        return group == LayerGroup.UILayer ? "UI" : group.ToString();
    }
}
