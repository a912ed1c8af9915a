/*
 * Drives an orthographic scene camera whose allowed position range widens or narrows with its
 * zoom, and moves a set of layered transforms in step with it. At start it rescales this object
 * and its child "Scene" horizontally to fit the screen aspect, and it trims the camera's x bounds
 * to match. Each LateUpdate first clamps the camera's size and local position, storing the clamped
 * position and the size-dependent bounds in fields. It then places every plan at the same fraction
 * of its own range, so the two clamp methods must run in that order. It also keeps an editable
 * list of camera stops and NPC animation entries, and starts NPC clips from animation events.
 */
using UnityEngine;
using System.Collections.Generic;

public class Scene : MonoBehaviour 
{
    [System.Serializable]
    public class Plan
    {
        public Transform transfigure;
        public Vector2   minPosition;
        public Vector2   maxPosition;
    }
    [System.Serializable]
    public class Point
    {
        public Vector2 position;
        public float cameraSize;
        public float moveDuration;
        public float stayDuration;

        /// <summary>
        /// moveDuration and stayDuration start at zero, so a new stop adds nothing to CurrentTime
        /// until they are edited.
        /// </summary>
        public Point(Vector2 position, float cameraSize)
        {
            this.position = position;
            this.cameraSize = cameraSize;
            moveDuration = 0.0f;
            stayDuration = 0.0f;
        }
    }
    [System.Serializable]
    public class NPC
    {
        public Animation animation;
        public string invokeName;
        public float invokeTime;

        /// <summary>
        /// invokeName starts as the animation's object name; ChangeNPCAnimationIdxUp and
        /// ChangeNPCAnimationIdxDown keep it in step when the animation changes.
        /// </summary>
        public NPC(Animation animation)
        {
            this.animation = animation;
            invokeName = animation.name;
            invokeTime = 0.0f;
        }
    }
    [System.Serializable]
    public class Vector2MinMax
    {
        public Vector2 minValue;
        public Vector2 maxValue;
    }
    [System.Serializable]
    public class FloatMinMax
    {
        public float minValue;
        public float maxValue;
    }
    public List<Scene.Plan> planList;
    public List<Scene.Point> pointList;
    public Animation[] NPCAnimationArray;
    public List<Scene.NPC> NPCList;
    public Camera sceneCamera;
    public Transform sceneCameraTransfigure;
    public Transform sceneTransfigure;
    /// <summary>
    /// Allowed orthographic size range; ClampSceneCameraValues expects maxValue above minValue,
    /// since it divides by their difference.
    /// </summary>
    public Scene.FloatMinMax sceneCameraSize;
    /// <summary>
    /// Camera local-position bounds used when the size is at its minimum; they blend into
    /// sceneCameraPositionMaxSize as the size grows.
    /// </summary>
    public Scene.Vector2MinMax sceneCameraPositionMinSize;
    /// <summary>
    /// Bounds used at the maximum size. StartedFromFixedPosition narrows its x range once, by an
    /// amount that depends on the screen aspect.
    /// </summary>
    public Scene.Vector2MinMax sceneCameraPositionMaxSize;
    /// <summary>
    /// In edit mode the camera clamp runs only with clampSceneCamera set, and plans move only when
    /// clampScenePlans is set as well; in play mode both always run.
    /// </summary>
    public bool clampSceneCamera;
    public bool clampScenePlans;
    /// <summary>
    /// Local x that the child "Scene" reaches when the camera aspect is 16/9 or wider; see
    /// StartedFromFixedPosition.
    /// </summary>
    public float MaxAspectPosition = 100.0f;
    private float sceneCameraSizePercent;
    /// <summary>
    /// Camera position as a 0-to-1 fraction of the current bounds on each axis, used to place the
    /// plans.
    /// </summary>
    private Vector2 sceneCameraPositionAndSizePercent;
    private Vector3 sceneCameraPosition;
    /// <summary>
    /// Clip blended in by PlayNPCClip when an NPC's animation is already playing.
    /// </summary>
    private string NPCMoveAnimationName = "Move";
    private float time;
    /// <summary>
    /// Bounds for the current size, written by ClampSceneCameraValues and read by
    /// ClampScenePlansValues.
    /// </summary>
    private Scene.Vector2MinMax sceneCameraPositionCurrentSize = new Scene.Vector2MinMax();
    /// <summary>
    /// Clamped camera local position, kept between the two clamp methods.
    /// </summary>
    private Vector3 sceneCameraLPosition;
    private Vector3 scenePlanLPosition;
    private static Scene instance = null;
	/// <summary>
	/// Looks up the first Scene found among the loaded objects on first use and caches it for later
	/// calls.
	/// </summary>
	public static Scene Instance
	{
		get
		{
			if ( instance == null)
			{
				instance = (Scene) FindObjectsOfType(typeof(Scene))[0];
			}
			return instance;
		}
	}
    /// <summary>
    /// Sets up the platform layer and the shared Saver with a three-second auto-hide interval; a
    /// missing movie playback only logs a warning.
    /// </summary>
    void Awake() {
        Platform.Initialize();
        Saver.Instance.Init();
        Saver.Instance.AutoHideInterval = 3.0f;
        IMoviePlayback pb = Saver.Instance.MoviePlayback;
        if (pb == null) {
            Debug.LogWarning("No playback available");
        }
    }
	void Start()
	{
        StartedFromFixedPosition();
	}

    /// <summary>
    /// Fits the scene to the screen aspect. sceneWidth is the max-size x range plus one view width
    /// at aspect start on each side, and factorWidth removes the extra width a wider screen shows.
    /// Example: with x bounds -10..10, max size 5 and aspect 16/9, the extra per side is
    /// 5*(1.778-1.333)=2.22, sceneWidth is 20+13.33=33.33, factor is 28.89/33.33≈0.867, and the
    /// bounds shrink to about -7.78..7.78.
    /// </summary>
    void StartedFromFixedPosition()
    {
        // This local camera, the first camera among the children, hides the sceneCamera field
        // inside this method.
        Camera sceneCamera = transform.GetComponentInChildren<Camera>();
        float aspect = sceneCamera.aspect;
        float start = 1.3333333333333333333333333333333f;
        float sceneWidth = sceneCameraPositionMaxSize.maxValue.x - sceneCameraPositionMaxSize.minValue.x + sceneCameraSize.maxValue * start * 2.0f;
        float factorWidth = sceneWidth - (sceneCameraSize.maxValue * aspect - sceneCameraSize.maxValue * start) * 2.0f;
        float factor = factorWidth / sceneWidth;
        transform.localScale = new Vector3(factor, 1.0f, 1.0f);
        float maxFrom = sceneCameraSize.maxValue * aspect - sceneCameraSize.maxValue * start;
        sceneCameraPositionMaxSize.minValue.x += maxFrom;
        sceneCameraPositionMaxSize.maxValue.x -= maxFrom;
        // The child "Scene" gets the inverse x scale, so its content keeps its width while the
        // parent is squeezed.
        Transform scene = transform.FindChild("Scene");
        scene.localScale = new Vector3(1.0f / factor * scene.localScale.x, scene.localScale.y, scene.localScale.z);
        // Mathf.Lerp clamps its weight to 0..1. At aspect start or narrower the child keeps its x,
        // at 16/9 or wider it sits at MaxAspectPosition, and between them it moves proportionally.
        scene.localPosition = new Vector3(Mathf.Lerp(scene.localPosition.x, MaxAspectPosition, (aspect - start) / (16.0f / 9.0f - start)), scene.localPosition.y, scene.localPosition.z);
    }

    void StartIreland()
    {
        Camera sceneCamera = transform.GetComponentInChildren<Camera>();
        float aspect = sceneCamera.aspect;
        float start = 1.3333333333333333333333333333333f;
        float sceneWidth = sceneCameraPositionMaxSize.maxValue.x - sceneCameraPositionMaxSize.minValue.x + sceneCameraSize.maxValue * start * 2.0f;
        float factorWidth = sceneWidth - (sceneCameraSize.maxValue * aspect - sceneCameraSize.maxValue * start) * 2.0f;
        float factor = factorWidth / sceneWidth;
        transform.localScale = new Vector3(factor, 1.0f, 1.0f);
        float maxFrom = sceneCameraSize.maxValue * aspect - sceneCameraSize.maxValue * start;
        sceneCameraPositionMaxSize.minValue.x += maxFrom;
        sceneCameraPositionMaxSize.maxValue.x -= maxFrom;
        Transform scene = transform.FindChild("Scene");
        scene.localScale = new Vector3(1.0f / factor * scene.localScale.x, scene.localScale.y, scene.localScale.z);
        float x = scene.localPosition.x * factor;
        scene.localPosition = new Vector3(x, scene.localPosition.y, scene.localPosition.z);
    }

    void StartFrance()
    {
        Camera sceneCamera = transform.GetComponentInChildren<Camera>();
        float aspect = sceneCamera.aspect;
        float start = 1.3333333333333333333333333333333f;
        float sceneWidth = sceneCameraPositionMaxSize.maxValue.x - sceneCameraPositionMaxSize.minValue.x + sceneCameraSize.maxValue * start * 2.0f;
        float factorWidth = sceneWidth - (sceneCameraSize.maxValue * aspect - sceneCameraSize.maxValue * start) * 2.0f;
        float factor = factorWidth / sceneWidth;
        transform.localScale = new Vector3(factor, 1.0f, 1.0f);
        float maxDiff = sceneCameraPositionMaxSize.maxValue.x - sceneCameraPositionMaxSize.minValue.x;
        float maxFrom = (maxDiff - maxDiff * factor) / 2;
        sceneCameraPositionMaxSize.minValue.x += maxFrom;
        sceneCameraPositionMaxSize.maxValue.x -= maxFrom;
        Transform scene = transform.FindChild("Scene");
        scene.localScale = new Vector3(1.0f / factor * scene.localScale.x, scene.localScale.y, scene.localScale.z);
        float x = scene.localPosition.x * factor + (scene.localPosition.x - scene.localPosition.x * factor) / 2;
        scene.localPosition = new Vector3(x, scene.localPosition.y, scene.localPosition.z);
    }

    /// <summary>
    /// Records the camera's current world position and orthographic size as a new stop, and does
    /// nothing until both camera references are assigned. The position is stored as a Vector2, so z
    /// is dropped; DisplayPoint takes z from the camera instead.
    /// </summary>
    public void AddPoint()
    {
        if (sceneCamera == null || sceneCameraTransfigure == null)
        {
            return;
        }
        pointList.Add(new Scene.Point(sceneCameraTransfigure.position, sceneCamera.orthographicSize));
    }

    public void RemovePoint(Scene.Point point)
    {
        pointList.Remove(point);
    }

    /// <summary>
    /// Moves the camera to a stop while keeping its current z, clamps the camera and the plans,
    /// then applies the stop's size. The clamps therefore use the size in effect before the call;
    /// in play mode LateUpdate clamps again with the new size.
    /// </summary>
    public void DisplayPoint(Scene.Point point)
    {
        sceneCameraPosition = point.position;
        sceneCameraPosition.z = sceneCameraTransfigure.position.z;
        sceneCameraTransfigure.position = sceneCameraPosition;
        ClampSceneCameraValues();
        ClampScenePlansValues();
        sceneCamera.orthographicSize = point.cameraSize;
    }

    /// <summary>
    /// Swaps a stop with the one before it by inserting a second copy and then removing the old
    /// entry, which has shifted up by one. Example: in [A,B,C], moving C does Insert(1,C) to give
    /// [A,C,B,C], then RemoveAt(3) to give [A,C,B]. The first stop stays put.
    /// </summary>
    public void MovePointUp(Scene.Point point)
    {
        if (pointList.IndexOf(point) == 0)
        {
            return;
        }
        int idx = pointList.IndexOf(point);
        pointList.Insert(idx - 1, point);
        pointList.RemoveAt(idx + 1);
    }

    /// <summary>
    /// Inserts past the next stop, then removes the original, whose index is unchanged. Example: in
    /// [A,B,C], moving A does Insert(2,A) to give [A,B,A,C], then RemoveAt(0) to give [B,A,C]. The
    /// guard keeps the last stop from being inserted at an index beyond Count.
    /// </summary>
    public void MovePointDown(Scene.Point point)
    {
        if (pointList.IndexOf(point) == pointList.Count - 1)
        {
            return;
        }
        int idx = pointList.IndexOf(point);
        pointList.Insert(idx + 2, point);
        pointList.RemoveAt(idx);
    }

    /// <summary>
    /// Total length of the stop sequence: the sum of every stop's move and stay time, which is also
    /// left in the time field.
    /// </summary>
    public float CurrentTime
    {
        get
        {
            time = 0.0f;
            for (int count = 0; count < pointList.Count; ++count)
            {
                time += pointList[count].moveDuration + pointList[count].stayDuration;
            }
            return time;
        }
    }

    /// <summary>
    /// Length of the main camera's audio clip minus CurrentTime; it turns negative once the stops
    /// run longer than the clip.
    /// </summary>
    public float TimeLeft
    {
        get
        {
            return Camera.main.audio.clip.length - CurrentTime;
        }
    }

    /// <summary>
    /// Handler for an animation event whose stringParameter names an NPC. Only the first NPC with a
    /// matching invokeName reacts: a playing animation blends in the "Move" clip, and an idle one
    /// plays its default clip. When nothing matches, nothing happens.
    /// </summary>
    public void PlayNPCClip(AnimationEvent evt)
    {
        string invokeName = evt.stringParameter;
        for (int count = 0; count < NPCList.Count; ++count)
        {
            if (NPCList[count].invokeName.Equals(invokeName))
            {
                if (NPCList[count].animation.isPlaying)
                {
                    NPCList[count].animation.Blend(NPCMoveAnimationName);
                }
                else
                {
                    NPCList[count].animation.Play();
                }
                return;
            }
        }
    }

    /// <summary>
    /// New entries always start on the first animation in NPCAnimationArray.
    /// </summary>
    public void AddNPC()
    {
        NPCList.Add(new Scene.NPC(NPCAnimationArray[0]));
    }

    public void RemoveNPC(int idx)
    {
        NPCList.RemoveAt(idx);
    }

    /// <summary>
    /// Steps the entry to the previous animation in NPCAnimationArray and renames invokeName to
    /// match. An entry on the first animation stays put, and an animation not found in the array
    /// leaves the entry unchanged.
    /// </summary>
    public void ChangeNPCAnimationIdxUp(int idx)
    {
        if (NPCAnimationArray[0].Equals(NPCList[idx].animation))
        {
            return;
        }
        for (int count = 1; count < NPCAnimationArray.Length; ++count)
        {
            if (NPCAnimationArray[count].Equals(NPCList[idx].animation))
            {
                NPCList[idx].animation = NPCAnimationArray[count - 1];
                NPCList[idx].invokeName = NPCList[idx].animation.name;
                break;
            }
        }
    }

    /// <summary>
    /// Mirror of ChangeNPCAnimationIdxUp toward the end of the array; GetUpperBound(0) is the last
    /// index.
    /// </summary>
    public void ChangeNPCAnimationIdxDown(int idx)
    {
        if (NPCAnimationArray[NPCAnimationArray.GetUpperBound(0)].Equals(NPCList[idx].animation))
        {
            return;
        }
        for (int count = NPCAnimationArray.GetUpperBound(0) - 1; count >= 0; -- count)
        {
            if (NPCAnimationArray[count].Equals(NPCList[idx].animation))
            {
                NPCList[idx].animation = NPCAnimationArray[count + 1];
                NPCList[idx].invokeName = NPCList[idx].animation.name;
                break;
            }
        }
    }

    /// <summary>
    /// Turns the clamped size into a 0-to-1 fraction and blends each position bound from its
    /// min-size value to its max-size value by that fraction, then clamps the camera's local x and
    /// y. Example: with a size range of 2..6, size 4 gives 0.5; x bounds of -10..10 at min size and
    /// -4..4 at max size then give -7..7, so a camera at x 9 moves to 7.
    /// </summary>
    public void ClampSceneCameraValues()
    {
        if (!Application.isPlaying)
        {
            if (!clampSceneCamera)
            {
                return;
            }
        }
        // The position is read before clamping and kept in a field, so ClampScenePlansValues works
        // on the clamped value from the same pass.
        sceneCameraLPosition = sceneCameraTransfigure.localPosition;
        sceneCamera.orthographicSize = Mathf.Clamp(sceneCamera.orthographicSize, sceneCameraSize.minValue, sceneCameraSize.maxValue);
        sceneCameraSizePercent = (sceneCamera.orthographicSize - sceneCameraSize.minValue) / (sceneCameraSize.maxValue - sceneCameraSize.minValue);
        sceneCameraPositionCurrentSize.minValue.x = sceneCameraPositionMinSize.minValue.x + (sceneCameraPositionMaxSize.minValue.x - sceneCameraPositionMinSize.minValue.x) * sceneCameraSizePercent;
        sceneCameraPositionCurrentSize.maxValue.x = sceneCameraPositionMaxSize.maxValue.x - (sceneCameraPositionMaxSize.maxValue.x - sceneCameraPositionMinSize.maxValue.x) * (1.0f - sceneCameraSizePercent);
        sceneCameraPositionCurrentSize.minValue.y = sceneCameraPositionMinSize.minValue.y + (sceneCameraPositionMaxSize.minValue.y - sceneCameraPositionMinSize.minValue.y) * sceneCameraSizePercent;
        sceneCameraPositionCurrentSize.maxValue.y = sceneCameraPositionMaxSize.maxValue.y - (sceneCameraPositionMaxSize.maxValue.y - sceneCameraPositionMinSize.maxValue.y) * (1.0f - sceneCameraSizePercent);
        sceneCameraLPosition.x = Mathf.Clamp(sceneCameraLPosition.x, sceneCameraPositionCurrentSize.minValue.x, sceneCameraPositionCurrentSize.maxValue.x);
        sceneCameraLPosition.y = Mathf.Clamp(sceneCameraLPosition.y, sceneCameraPositionCurrentSize.minValue.y, sceneCameraPositionCurrentSize.maxValue.y);
        sceneCameraTransfigure.localPosition = sceneCameraLPosition;
    }

    /// <summary>
    /// Places each plan at the camera's fraction within the current bounds, using the fields last
    /// written by ClampSceneCameraValues. Example: a camera at x 0 within -7..7 is at 0.5, so a
    /// plan with min x -2 and max x 4 goes to 1.
    /// </summary>
    public void ClampScenePlansValues()
    {
        if (!Application.isPlaying)
        {
            if (!clampSceneCamera || !clampScenePlans)
            {
                return;
            }
        }
        sceneCameraPositionAndSizePercent.x = (sceneCameraLPosition.x - sceneCameraPositionCurrentSize.minValue.x) / (sceneCameraPositionCurrentSize.maxValue.x - sceneCameraPositionCurrentSize.minValue.x);
        sceneCameraPositionAndSizePercent.y = (sceneCameraLPosition.y - sceneCameraPositionCurrentSize.minValue.y) / (sceneCameraPositionCurrentSize.maxValue.y - sceneCameraPositionCurrentSize.minValue.y);
        for (int count = 0; count < planList.Count; ++count)
        {
            scenePlanLPosition = planList[count].transfigure.localPosition;
            scenePlanLPosition.x = planList[count].minPosition.x + (planList[count].maxPosition.x - planList[count].minPosition.x) * sceneCameraPositionAndSizePercent.x;
            scenePlanLPosition.y = planList[count].minPosition.y + (planList[count].maxPosition.y - planList[count].minPosition.y) * sceneCameraPositionAndSizePercent.y;
            planList[count].transfigure.localPosition = scenePlanLPosition;
        }
    }

    /// <summary>
    /// Runs after other scripts have moved or zoomed the camera this frame, so the clamped result
    /// is what gets rendered.
    /// </summary>
    void LateUpdate()
    {
        ClampSceneCameraValues();
        ClampScenePlansValues();
    }
}
