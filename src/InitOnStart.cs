/*
 * Fills the attached loop scroll list, starting from item index 0, when the object starts.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Initialize a loop scroll on start.
/// </summary>
[RequireComponent(typeof(LoopScrollRect))]
[DisallowMultipleComponent]
public class InitOnStart : MonoBehaviour
{
    void Start()
    {
        var ls = GetComponent<LoopScrollRect>();
        ls.RefillCells(0);
    }
}
