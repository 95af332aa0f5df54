using UnityEngine;

public class BillBoard : MonoBehaviour
{ 
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Copies the camera rotation so the sprite stays parallel to the view. It needs a camera
        // tagged MainCamera.
        transform.rotation = Camera.main.transform.rotation;
    }
}
