/*
 * Keeps the visible width of an orthographic camera from shrinking on narrow screens by raising
 * its orthographic size whenever the screen aspect drops below ViewSetting.MinAspectRatio. The
 * size is recomputed only on frames where the screen size changes.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraWidthCorrection : MonoBehaviour
{
    public Camera cameraCorrect;
    public float defaultSize;

    private int width;
    private int height;

    void Awake()
    {
        // The base size is captured only when the camera is found here, so a camera assigned in
        // the inspector needs defaultSize set as well.
        if (cameraCorrect == null)
        {
            cameraCorrect = GetComponent<Camera>();
            defaultSize = cameraCorrect.orthographicSize;
        }

    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (width != Screen.width || height != Screen.height)
        {
            width = Screen.width;
            height = Screen.height;
            float aspect= ((float)width / height);
            if (aspect < ViewSetting.MinAspectRatio)
            {
                // The size grows in inverse proportion to the aspect: with defaultSize 5 and an
                // aspect half the minimum, the size becomes 5 * 2 = 10.
                cameraCorrect.orthographicSize = defaultSize * (ViewSetting.MinAspectRatio/aspect);
            }
            else
            {
                cameraCorrect.orthographicSize = defaultSize;
            }
        }
    }
}
