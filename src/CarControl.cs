using UnityEngine;

// The player's car: it may drive once the game has started.
public class CarControl : MonoBehaviour
{
    /// <summary>
    /// In career and parking this turns true only once the countdown shows GO!.
    /// </summary>
    public bool oyunBaslar;
}
