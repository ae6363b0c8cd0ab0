using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ZendaRa;
using MovementEffects;

public class GunScrollRectHelper : MonoBehaviour
{
}
