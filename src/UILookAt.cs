using UnityEngine;

public class UILookAt : MonoBehaviour
{
    Camera myCamera;
    void Start()
    {
        myCamera = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        // Faces the camera every frame. Camera.main needs a camera tagged MainCamera.
        transform.LookAt(myCamera.transform.position);
    }
}
