using UnityEngine;

// script per gestire stato nest -- ogni nest ha il suo id
public class Nest : MonoBehaviour
{
    /// <summary>
    /// Starts empty; GameManager sets it when a dragon spawns and when one is lost.
    /// </summary>
    private bool isEmpty = true;
    public string id;

    public bool IsEmpty
    {
        get
        {
            return isEmpty;
        }
        set
        {
            isEmpty = value;
        }
    }
}
