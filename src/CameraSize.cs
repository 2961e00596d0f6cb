/*
 * Sets the main camera's zoom on Awake so its visible width is the same on every screen shape.
 */
using UnityEngine;

public class CameraSize : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
        float worldWidth = 28.093786f;
        float worldHeight = worldWidth / Screen.width * Screen.height;
        // Orthographic size is half the view height, so the view shows twice worldWidth across.
        Camera.main.orthographicSize = worldHeight;
    }
}
