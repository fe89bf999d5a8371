/*
 * Keeps a static registry of every awakened gold button so that gold labels can be refreshed from
 * anywhere, and opens the shop when any of them is clicked. Awake registers the instance and wires
 * the click. OnDestroy unregisters it. The static UpdateTexts walks the registry and calls
 * UpdateText, which shows the user's gold once the CSV data is ready. UpdateAllActiveTexts does
 * the same through a scene search instead of the registry. ShowGoldTextEffect spawns a short-lived
 * copy of the label that floats down and fades.
 */
using com.puzzle.minigame.bases;
using com.puzzle.minigame.framework.models;
using com.puzzle.minigame.manager;
using com.puzzle.minigame.model;
using com.puzzle.minigame.tools;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using com.puzzle.minigame.views;

public class GoldBtn : MonoBehaviour
{

	[SerializeField] private Button goldBtn;

	[SerializeField] private Text _textComponent;
	
	public Text textCompoent => _textComponent;
	
	/// <summary>
	/// Shared by all instances; the first Awake creates it, and buttons are added in the order they
	/// awaken.
	/// </summary>
	private static List<GoldBtn> totalBtn;

	private void Awake()
	{
		if (null == totalBtn)
		{
			totalBtn = new List<GoldBtn>();
		}
		totalBtn.Add(this);
		
		if (null == goldBtn)
			goldBtn = GetComponent<Button>();

		if (null == goldBtn)
		{
			Debug.LogError("[GoldBtn]没有定义btn的实例");
			return;
		}
		
		goldBtn.onClick.AddListener(
             () =>
             {
	             ShopView.OnOpenShop();
	             CSharpSingletion<EventManager>.Instance.TriggerMiniGameEvent("ShopView");
             }
			);				
	}

	private void OnDestroy()
	{
		totalBtn.Remove(this);
	}

	public static void UpdateTexts()
	{
		if (null == totalBtn || totalBtn.Count == 0)
		{
			return;
		}

		// Iterating a copy lets stale entries be removed from the list inside the loop without
		// breaking the enumeration, and Unity's overloaded null check also catches destroyed
		// buttons.
		var temp = totalBtn.ToArray();

		foreach (var item in temp)
		{
			if (null == item || null == item.gameObject)
			{
				totalBtn.Remove(item);
			}
			else
			{
				item.UpdateText();
			}
		}
	}

	public static void UpdateAllActiveTexts()
	{
		var targets = FindObjectsOfType<GoldBtn>();
		foreach (var item in targets)
		{
			item.UpdateText();
		}
	}

	private void UpdateText()
	{
		if (null == _textComponent)
		{
			return;
		}
		
		// The label is blank rather than zero while the CSV tables are not loaded.
		if (!CSVTools.isReady)
		{
			_textComponent.text = string.Empty;
			return;
		}
		_textComponent.text = Model<MyUserData>.Instance.Gold.ToString();
	}


	public void ShowGoldTextEffect(float value, int duration)
	{
		if (null == this)
		{
			return;
		}
		
		var text = "-" + value;
		var instance = Instantiate(textCompoent);
		instance.text = text;
		
		instance.transform.SetParent(textCompoent.transform.parent);
		instance.transform.localScale = textCompoent.transform.localScale;
		instance.transform.localPosition = textCompoent.transform.localPosition;
		Vector2 startPosition = instance.transform.position;
		instance.color = Color.black;
		instance.DOFade(0, duration);
		instance.transform.DOMoveY(instance.transform.position.y - 0.3f, duration).OnComplete(() => {
			instance.transform.position = startPosition;
			Destroy(instance.gameObject);
		});
	}

	public static GoldBtn GetInstanceInScene()
	{
		return FindObjectOfType<GoldBtn>();
	}
}
