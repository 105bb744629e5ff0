/*
 * Moves and zooms the game's orthographic tk2d camera from touch input each FixedUpdate and keeps
 * the UI camera in step. One finger drags the view, and two fingers pinch to change the
 * orthographic size around the point between them. Each gesture stores its starting touch and
 * camera state on its first frame and works from that snapshot afterwards. After input is handled,
 * the size is clamped between maxZoom (the smallest size allowed) and camHeightMax. The position
 * is then clamped so the view stays inside the area seen at full size. IsPinchToZoom reports
 * whether either gesture is active.
 */
using UnityEngine;

public class PinchToZoom : MonoBehaviour
{
	private static PinchToZoom instance;

	public float maxZoom = 2f;

	private bool drag;

	private bool zoom;

	private Vector3 initialTouchPosition;

	private Vector3 initialCameraPosition;

	private Vector3 initialTouch0Position;

	private Vector3 initialTouch1Position;

	private Vector3 initialMidPointScreen;

	private float initialOrthographicSize;

	private tk2dCamera cmr;

	private tk2dCamera cmrUI;

	private float camHorzExtent;

	private float camWidthMax;

	/// <summary>
	/// Orthographic size of the fully zoomed-out view, and the vertical half-extent of the area the
	/// camera may show.
	/// </summary>
	private float camHeightMax = 3.2f;

	private float ratio;

	private Vector3 clampPos;

	private Transform camTransform;

	private Vector3 panPos;

	private Vector3 resetPos = new Vector3(0f, 0f, -10f);

	public static PinchToZoom Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<PinchToZoom>();
			}
			return instance;
		}
	}

	private void Awake()
	{
		camTransform = transform;
	}

	private void Start()
	{
		cmr = GameManager.Instance.cameraGame;
		cmrUI = GameManager.Instance.cameraUI;
		ratio = (float)Screen.width / Screen.height;
		// Half-width of the allowed area: at 16:9 this is 1.78 × 3.2 ≈ 5.69.
		camWidthMax = ratio * camHeightMax;
	}

	private void FixedUpdate()
	{
		if (GameContext.Instance.isEndGame || GameContext.Instance.isPauseGame)
		{
			return;
		}
		if (Input.touchCount == 1 && !UIMainGameManager.IsTouch)
		{
			zoom = false;
			Touch touch = Input.GetTouch(0);
			if (IsTouching(touch))
			{
				if (!drag)
				{
					// The first drag frame only records the start points; later frames move
					// relative to these, not to the previous frame.
					initialTouchPosition = touch.position;
					initialCameraPosition = transform.position;
					drag = true;
				}
				else
				{
					// World-space distance the finger has moved since the drag began; the camera
					// moves the opposite way so the content follows the finger.
					Vector2 delta = cmr.GetComponent<Camera>().ScreenToWorldPoint(touch.position) - cmr.GetComponent<Camera>().ScreenToWorldPoint(initialTouchPosition);
					Vector3 position = initialCameraPosition;
					position.x -= delta.x;
					position.y -= delta.y;
					position.z = -10f;
					if (cmr.CameraSettings.orthographicSize >= maxZoom && cmr.CameraSettings.orthographicSize < camHeightMax)
					{
						transform.position = position;
						// The UI camera sits at the game camera's position divided by the size
						// ratio: size 1.6 of 3.2 gives 0.5, so game x 1 puts the UI camera at x 2.
						float zoomRatio = cmr.CameraSettings.orthographicSize / camHeightMax;
						panPos.x = camTransform.position.x / zoomRatio;
						panPos.y = camTransform.position.y / zoomRatio;
						panPos.z = -10f;
						cmrUI.transform.position = panPos;
					}
				}
			}
			else
			{
				drag = false;
			}
		}
		else
		{
			drag = false;
		}
		if (Input.touchCount == 2)
		{
			drag = false;
			Touch touch0 = Input.GetTouch(0);
			Touch touch1 = Input.GetTouch(1);
			if (!zoom)
			{
				initialTouch0Position = touch0.position;
				initialTouch1Position = touch1.position;
				initialCameraPosition = transform.position;
				initialOrthographicSize = cmr.CameraSettings.orthographicSize;
				initialMidPointScreen = (touch0.position + touch1.position) / 2f;
				zoom = true;
			}
			else
			{
				// Restores the starting state each frame so the scale and shift below are measured
				// from the snapshot rather than stacking up.
				transform.position = initialCameraPosition;
				cmr.CameraSettings.orthographicSize = initialOrthographicSize;
				float scaleFactor = GetScaleFactor(touch0.position, touch1.position, initialTouch0Position, initialTouch1Position);
				Vector2 midPointScreen = (touch0.position + touch1.position) / 2f;
				Vector3 midPointBefore = cmr.GetComponent<Camera>().ScreenToWorldPoint(initialMidPointScreen);
				if (cmr.CameraSettings.orthographicSize <= camHeightMax && cmr.GetComponent<Camera>().orthographicSize >= maxZoom)
				{
					// Fingers that started 100 px apart and are now 200 px apart give a factor of
					// 2, turning size 3.2 into 1.6.
					cmr.CameraSettings.orthographicSize = initialOrthographicSize / scaleFactor;
				}
				Vector3 midPointAfter = cmr.GetComponent<Camera>().ScreenToWorldPoint(initialMidPointScreen);
				// How far the world point under the starting midpoint slid because of the size
				// change. Adding it back keeps that point under the fingers, while midPointMove
				// pans with them.
				Vector2 zoomShift = midPointBefore - midPointAfter;
				Vector2 midPointMove = cmr.GetComponent<Camera>().ScreenToWorldPoint(midPointScreen) - cmr.GetComponent<Camera>().ScreenToWorldPoint(initialMidPointScreen);
				Vector3 position = initialCameraPosition;
				position.x -= midPointMove.x - zoomShift.x;
				position.y -= midPointMove.y - zoomShift.y;
				position.z = -10f;
				if (cmr.CameraSettings.orthographicSize < camHeightMax && cmr.CameraSettings.orthographicSize >= maxZoom)
				{
					camTransform.position = position;
					cmrUI.transform.position = position;
				}
			}
		}
		else
		{
			zoom = false;
		}
		if (cmr.CameraSettings.orthographicSize > camHeightMax)
		{
			cmr.CameraSettings.orthographicSize = camHeightMax;
			camTransform.position = resetPos;
			cmrUI.transform.position = resetPos;
		}
		if (cmr.CameraSettings.orthographicSize < maxZoom)
		{
			cmr.CameraSettings.orthographicSize = maxZoom;
		}
		if (cmr.CameraSettings.orthographicSize >= maxZoom && cmr.CameraSettings.orthographicSize <= camHeightMax)
		{
			camHorzExtent = ratio * cmr.CameraSettings.orthographicSize;
			// At 16:9 with size 1.6, the half-width is 2.84, so x is clamped to 5.69 − 2.84 ≈
			// ±2.84.
			clampPos.x = Mathf.Clamp(camTransform.position.x, -camWidthMax + camHorzExtent, camWidthMax - camHorzExtent);
			clampPos.y = Mathf.Clamp(camTransform.position.y, -camHeightMax + cmr.CameraSettings.orthographicSize, camHeightMax - cmr.CameraSettings.orthographicSize);
			clampPos.z = -10f;
			camTransform.position = clampPos;
		}
	}

	private static bool IsTouching(Touch touch)
	{
		return touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary;
	}

	public static float GetScaleFactor(Vector2 position1, Vector2 position2, Vector2 oldPosition1, Vector2 oldPosition2)
	{
		float distance = Vector2.Distance(position1, position2);
		float oldDistance = Vector2.Distance(oldPosition1, oldPosition2);
		// Either distance being zero returns 1, so the size is left unchanged instead of dividing
		// by zero.
		if (oldDistance == 0f || distance == 0f)
		{
			return 1f;
		}
		return distance / oldDistance;
	}

	public bool IsPinchToZoom()
	{
		return drag || zoom;
	}
}
