/*
 * Declares an empty MonoBehaviour component with no fields or behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ZendaRa;

public class GunScrollRectHelper : MonoBehaviour
{
}
