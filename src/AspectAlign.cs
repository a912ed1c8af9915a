/*
 * Adapts an object's scale and horizontal position to the aspect ratio of the camera tagged
 * cameraTag. Align runs in Start, and BobFigure calls it again before showing an effect. Scaling
 * blends the current scale toward maxScale as the aspect widens from 4:3 to 16:9. Edge alignment
 * moves the object by the gap between the screen edge at the current aspect and the edge of a 4:3
 * view.
 */
using UnityEngine;

public class AspectAlign : MonoBehaviour
{
    public Transform objectToAlign;
    public bool scaled;
    public string cameraTag = "SpecialCamera";
    public AlignTypes screenEdgeAlign = AlignTypes.None;
    public Vector3 maxScale = new Vector3(1, 1, 1);

    void Start()
    {
        if (objectToAlign == null)
            objectToAlign = transform;
        Align();
    }

    public void Align()
    {
        if (scaled)
        {
            Camera camera = GameObject.FindWithTag(cameraTag).camera;

            float n = 1.3333334f;
            float m = 1.7777778f;
            float aspect = camera.aspect;
            aspect = aspect > m ? m : aspect;
            // i is 0 at 4:3 and 1 at 16:9, and wider aspects are capped at 16:9; for example, an
            // aspect of 1.5 gives (1.5 - 1.333) / 0.444 = 0.375. Narrower aspects give a negative
            // i, which Vector3.Lerp clamps to 0.
            float i = (aspect - n) / (m - n);
            Vector3 v = Vector3.Lerp(objectToAlign.localScale, maxScale, i);
            objectToAlign.localScale = v;
        }

        if (screenEdgeAlign != AlignTypes.None)
        {
            Camera currentCamera = GameObject.FindWithTag(cameraTag).camera;

            float height = 2f * currentCamera.orthographicSize;
            float width = height * Mathf.Clamp(currentCamera.aspect, 0f, 1.7777778f);//Resolution 16:9 in Pixel = 1920 x 1080
            //for 4:3 = 1.333334
            //for 16:9 = 1.777778     
            float farLeftPoint = -width / 2;
            float farRightPoint = width / 2;

            height = 2f * currentCamera.orthographicSize;
            width = height * 1.3333334f;

            float widthOffset = width / 2;
            float heightOffset = -width / 2;

            // Example with orthographicSize 5 at 16:9: height 10, full width 17.78, farLeft -8.89,
            // 4:3 width 13.33. The left offset is 6.67 - 8.89 = -2.22 and the right offset is
            // 2.22, so each edge object moves outward by 2.22.
            widthOffset += farLeftPoint;
            heightOffset += farRightPoint;

            if (screenEdgeAlign == AlignTypes.LeftEdge)
            {
                objectToAlign.localPosition += new Vector3(widthOffset, 0, 0);
            }
            else if (screenEdgeAlign == AlignTypes.RightEdge)
            {
                objectToAlign.localPosition += new Vector3(heightOffset, 0, 0);
            }
        }
    }

    public enum AlignTypes
    {
        LeftEdge,
        RightEdge,
        None
    }
}
