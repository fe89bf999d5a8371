/*
 * Declares a MonoBehaviour component that holds no fields and no methods.
 */
using UnityEngine;
using DG.Tweening;
public class UIBubbleScale : MonoBehaviour
{
}
