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
				instance = UnityEngine.Object.FindObjectOfType<PinchToZoom>();
			}
			return PinchToZoom.instance;
		}
	}

	private void Awake()
	{
		camTransform = base.transform;
	}

	private void Start()
	{
		cmr = GameManager.Instance.cameraGame;
		cmrUI = GameManager.Instance.cameraUI;
		ratio = (float)Screen.width / (float)Screen.height;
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
					initialTouchPosition = touch.position;
					initialCameraPosition = base.transform.position;
					drag = true;
				}
				else
				{
					Vector2 vector = cmr.GetComponent<Camera>().ScreenToWorldPoint(touch.position) - cmr.GetComponent<Camera>().ScreenToWorldPoint(initialTouchPosition);
					Vector3 position = initialCameraPosition;
					position.x -= vector.x;
					position.y -= vector.y;
					position.z = -10f;
					if (cmr.CameraSettings.orthographicSize >= maxZoom && cmr.CameraSettings.orthographicSize < camHeightMax)
					{
						base.transform.position = position;
						float x = cmr.CameraSettings.orthographicSize / camHeightMax;
						panPos.x = camTransform.position.x / x;
						panPos.y = camTransform.position.y / x;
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
			Touch touch2 = Input.GetTouch(0);
			Touch touch3 = Input.GetTouch(1);
			if (!zoom)
			{
				initialTouch0Position = touch2.position;
				initialTouch1Position = touch3.position;
				initialCameraPosition = base.transform.position;
				initialOrthographicSize = cmr.CameraSettings.orthographicSize;
				initialMidPointScreen = (touch2.position + touch3.position) / 2f;
				zoom = true;
			}
			else
			{
				base.transform.position = initialCameraPosition;
				cmr.CameraSettings.orthographicSize = initialOrthographicSize;
				float num = PinchToZoom.GetScaleFactor(touch2.position, touch3.position, initialTouch0Position, initialTouch1Position);
				Vector2 vector2 = (touch2.position + touch3.position) / 2f;
				Vector3 vector3 = cmr.GetComponent<Camera>().ScreenToWorldPoint(initialMidPointScreen);
				if (cmr.CameraSettings.orthographicSize <= camHeightMax && cmr.GetComponent<Camera>().orthographicSize >= maxZoom)
				{
					cmr.CameraSettings.orthographicSize = initialOrthographicSize / num;
				}
				Vector3 vector4 = cmr.GetComponent<Camera>().ScreenToWorldPoint(initialMidPointScreen);
				Vector2 vector5 = vector3 - vector4;
				Vector2 vector6 = cmr.GetComponent<Camera>().ScreenToWorldPoint(vector2) - cmr.GetComponent<Camera>().ScreenToWorldPoint(initialMidPointScreen);
				Vector3 position2 = initialCameraPosition;
				position2.x -= vector6.x - vector5.x;
				position2.y -= vector6.y - vector5.y;
				position2.z = -10f;
				if (cmr.CameraSettings.orthographicSize < camHeightMax && cmr.CameraSettings.orthographicSize >= maxZoom)
				{
					camTransform.position = position2;
					cmrUI.transform.position = position2;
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
			clampPos.x = Mathf.Clamp(camTransform.position.x, 0f - camWidthMax + camHorzExtent, camWidthMax - camHorzExtent);
			clampPos.y = Mathf.Clamp(camTransform.position.y, 0f - camHeightMax + cmr.CameraSettings.orthographicSize, camHeightMax - cmr.CameraSettings.orthographicSize);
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
		float num = Vector2.Distance(position1, position2);
		float num2 = Vector2.Distance(oldPosition1, oldPosition2);
		if (num2 == 0f || num == 0f)
		{
			return 1f;
		}
		return num / num2;
	}

	public bool IsPinchToZoom()
	{
		return drag || zoom;
	}
}
