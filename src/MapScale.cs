/*
 * Fits the UI and map camera to screens taller than 16:9.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapScale : MonoBehaviour
{
    public Camera camera;
    private float screenHeight;
    private float screenWidth;
    private float scale;

    public GameObject mapCamera;

    public List<GameObject> Uis;

    // Start is called before the first frame update
    void Start()
    {
        screenHeight = camera.pixelHeight;
        screenWidth = camera.pixelWidth;
        // Equals (height/width) / (16/9): a 1080 x 2400 screen gives 2.222 / 1.778 = 1.25, so each
        // UI shrinks to 0.8 and the camera's z grows by 1.25.
        scale = (screenHeight / 1920 * 1080 / screenWidth);
        if (screenHeight/screenWidth > 16f / 9f)
        {
            foreach(GameObject ui in Uis)
            {
                ui.GetComponent<RectTransform>().localScale = Vector3.one / scale;
            }
            if (mapCamera != null)
            {
                // Also moves the camera's x and y to 0.
                mapCamera.transform.position = new Vector3(0, 0, mapCamera.transform.position.z * scale);
            }
        }
    }
}
