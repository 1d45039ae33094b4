/*
 * Switches the screen to auto-rotation when the component starts.
 */
using UnityEngine;

public class ScreenController : MonoBehaviour
{
    void Start()
    {
        Screen.orientation = ScreenOrientation.AutoRotation;
    }

    void Update()
    {
    }
}
