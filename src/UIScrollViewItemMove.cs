/*
 * Spawns a column of item prefabs under a parent at start, one per row, stacked upward by item
 * height plus spacing.
 */
using UnityEngine;


public class UIScrollViewItemMove : MonoBehaviour
{
    public Vector2 _itemSize;
    public Vector2 _itemSpacing;
    public Vector2 _screenSize;

    public int _rowCount;

    public Transform _parent;
    public GameObject _itemPrefab;


    void Start()
    {

        for (int i = 0; i < _rowCount; i++)
        {
            // Each row rises by _itemSize.y plus _itemSpacing.y; with 200 and 20, row 2 sits at
            // 440 - 1944 = -1504.
            Vector3 pos = new Vector3(131, (i * (_itemSize.y + _itemSpacing.y))-1944);
            CreateItem(_itemPrefab, _parent, pos);
        }
    }
    void CreateItem(GameObject itemPrefab, Transform parent, Vector3 pos)
    {
        // This overload takes pos as a world position before parenting.
        GameObject.Instantiate(itemPrefab,  pos,Quaternion.identity, parent);
    }
}
