using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    [SerializeField] private float cameraSpeed;
    private Camera mainCam;
    // Update is called once per frame
    void Update()
    {
        // The camera is looked up every frame and passed in, so MoveCamera always acts on the
        // camera MainCamera returns.
        MoveCamera(MainCamera());
    }

    /// <summary>
    /// mainCam is never assigned in this class, so this always returns Camera.main.
    /// </summary>
    Camera MainCamera()
    {
        // Only access camera if it hasn't been assigned yet
        if (mainCam == null)
            return Camera.main;
        return null;
    }

    void MoveCamera(Camera mainCam)
    {
        float horizontalInput = Input.GetAxisRaw("Horizontal");
        float verticalInput = Input.GetAxisRaw("Vertical");

        // GetAxisRaw gives -1, 0 or 1 per axis, so the Y component stays 0 and the camera moves
        // only on the ground plane.
        Vector3 direction = new Vector3(horizontalInput, 0f, verticalInput);
        direction.Normalize(); // Going at speed *1 when moving diagonally, not *sqrt2

        // Space.World keeps movement on the world X/Z axes whatever the camera's tilt or rotation.
        mainCam.transform.Translate(direction * cameraSpeed * Time.deltaTime, Space.World);
    }
}
