/*
 * Button tween styles; only simpleStyle is declared, with the value zero.
 */
using UnityEngine;

public enum TweenButtonStyle
{
	simpleStyle

}
