/*
 * Greys out this object's image with its own copy of the Gray material and disables its Button
 * when it awakes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonNotOpen : MonoBehaviour {

	public void Awake()
    {
        var img = GetComponent<Image>();
        if (null != img)
        {
            img.material = new Material(Resources.Load<Material>("materials/Gray"));
        }

        GetComponent<Button>().enabled = false;
    }
}
