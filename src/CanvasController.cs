using UnityEngine;

public class CanvasController : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Assign the scene's main camera to be the camera for the canvas
        Camera cam = gameObject.transform.parent.gameObject.GetComponent<Camera>();
        Canvas canvas = gameObject.GetComponent<Canvas>();
        canvas.worldCamera = cam;
        // Places the canvas very close to the parent camera so it draws in front of the scene.
        canvas.planeDistance = 0.35f;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
