using UnityEngine;

public class Parallexing : MonoBehaviour
{
    public Transform[] backgrounds;
    private float[] parallaxScales;
    public float smoothing;   // oscilation of the background

    // reference for the main camera so we cn use the x position
    private Transform cam;
    private Vector3 previosCamPos;

    void Awake()
    {
        // The camera is cached in Awake so Start can read its position.
        cam = Camera.main.transform; 
    }

    // Start is called before the first frame update
    void Start()
    {
        previosCamPos = cam.position;
        parallaxScales = new float[backgrounds.Length];

        // saving the z axis of the current background
        for (int i = 0; i < parallaxScales.Length; i++)
        {
            // The scale is minus z; with z = 2 the scale is -2, and a camera step of +0.1 gives
            // parallaxX = (-0.1) × (-2) = 0.2.
            parallaxScales[i] = backgrounds[i].position.z * -1;
        }
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < backgrounds.Length; i++)
        {
            float parallaxX = (previosCamPos.x - cam.position.x) * parallaxScales[i];
            float backgroundTargetPosX = backgrounds[i].position.x + parallaxX;
            Vector3 backgroundTargetPos = new Vector3(backgroundTargetPosX, backgrounds[i].position.y, backgrounds[i].position.z);


            // Lerp clamps t to 0–1, so smoothing × deltaTime is the share of the gap closed this
            // frame.
            backgrounds[i].position = Vector3.Lerp(backgrounds[i].position, backgroundTargetPos, smoothing * Time.deltaTime);
        }
        // Updated after the loop so each frame uses only that frame's camera movement.
        previosCamPos = cam.position;
    }
}
