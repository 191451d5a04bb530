using UnityEngine;

// The main menu's choices, which GameController reads when a level starts.
public class MenuController : MonoBehaviour
{
    /// <summary>
    /// This is null when Example gets no arguments, which the tests play as traffic.
    /// </summary>
    public static string modeSec;
    public static int carNumber, careerLevel, parkingLevel;
}
