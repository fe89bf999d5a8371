/*
 * Drives two serialized groups of objects in opposite directions. UpdateState(true) activates the
 * ShowIsOn objects and deactivates the ShowIsOff ones, and false does the reverse.
 */
using UnityEngine;
using UnityEngine.UI;

//作为独立组件使用，每个开关指定显示的物体列表
//开的时候显示IsOn的列表物体
//关的时候显示IsOff的列表物体
public class ImageSwitch : MonoBehaviour
{
	[SerializeField]
	private GameObject[] ShowIsOn;

	[SerializeField]
	private GameObject[] ShowIsOff;

	public void UpdateState(bool enable)
	{
		SetObjGroup(ShowIsOn, enable);
		SetObjGroup(ShowIsOff, !enable);
	}

	private void SetObjGroup(GameObject[] group, bool enable)
	{
		// A null or empty array is skipped, so either group may be left unassigned.
		if (null != group && group.Length > 0)
		{
			foreach (GameObject obj in group)
			{
				obj.SetActive(enable);
			}
		}
	}
}
