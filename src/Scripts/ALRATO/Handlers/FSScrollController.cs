using UnityEngine;

namespace ALRATO.Handlers
{
	/// <summary>
	/// Drag scrolling with inertia for this object's y. The y is clamped between
	/// contentOverflowTopY (lower limit) and contentOverflowBottomY (upper limit).
	/// </summary>
	public class FSScrollController : MonoBehaviour
	{
		public float contentOverflowBottomY;
		public float contentOverflowTopY = -45f;

		private bool isScrolling;
		private Vector3 scrollPosition;
		public float inertiaDuration = 0.95f;
		private float scrollVelocity;
		private float timeTouchPhaseEnded;
		private Vector3 currentPosition;
		private Vector3 lastPosition;
		public float speedFactor = 1f;

		public mapUI mapScript;

		GameObject deviceCheckObj;
		DeviceCheck deviceCheckComponent;

		public float iPhoneXMaxHeight;
		public float iPhoneXMinHeight;

		public float iPadMaxHeight;
		public float iPadMinHeight;

		// Use this for initialization
		void Start()
		{
			deviceCheckObj = GameObject.Find("DeviceManager");

			// These are taken from the Inspector top bound before any override. The iPad limit
			// reaches 4 units further.
			iPhoneXMaxHeight = contentOverflowTopY;
			iPadMaxHeight = contentOverflowTopY - 4;

			if (deviceCheckObj != null)
			{
				deviceCheckComponent = deviceCheckObj.GetComponent<DeviceCheck>();

				if (deviceCheckComponent.modelNumber == "iPhone X")
				{
					Camera.main.orthographicSize *= deviceCheckComponent.iPhoneXCameraSize;

					contentOverflowTopY = iPhoneXMaxHeight;
					contentOverflowBottomY = iPhoneXMinHeight;
				}
				else if (deviceCheckComponent.modelNumber == "iPad")
				{
					Camera.main.orthographicSize *= deviceCheckComponent.iPhoneXCameraSize;

					contentOverflowTopY = iPadMaxHeight;
					contentOverflowBottomY = iPadMinHeight;
				}
			}

		}

		private void setupBounds()
		{

		}

		//--> clean up after use
		public void Reset()
		{
			contentOverflowTopY = -45f; 		           	// this is negative because we're scrolling up
			contentOverflowBottomY = 0f; 			// positive lies below the point this object exists at
			inertiaDuration = 0.95f;
			speedFactor = 1f;
		}

		void Update()
		{

		}

		void HandleTouch(int touchFingerId, Vector3 touchPosition, TouchPhase touchPhase)
		{
			currentPosition = touchPosition;
			// Measured from the previous call's position. On Began it spans from the last touch,
			// but Began never uses it.
			Vector3 deltaPosition = currentPosition - lastPosition; //calculated by the fraction of distance of touch
			lastPosition = currentPosition;

			switch (touchPhase)
			{
				case TouchPhase.Began:
					// Set the views velocity to 0 when touch started.
					scrollVelocity = 0f;
					// Set property for drag detection. If the drag value fits certain value, no user input should be detected. Needed for iOS and WP8, as both have their standard drag detection implementation.
					isScrolling = true;
					break;

				case TouchPhase.Moved:
					scrollPosition.y = scrollPosition.y + deltaPosition.y * speedFactor;

					float curScrollVelocity = deltaPosition.y / Time.deltaTime * speedFactor;
					// Smoothed as 80% new and 20% old. For example, new 10 and old 5 give 9.
					scrollVelocity = 0.8f * curScrollVelocity + 0.2f * scrollVelocity;
					// Set drag correct
					isScrolling = Mathf.Abs(deltaPosition.y) >= 3f ? true : false;
					break;

				case TouchPhase.Canceled:     // Touch cancelled.
					timeTouchPhaseEnded = Time.time;
					isScrolling = false;
					break;
				case TouchPhase.Ended:        // Touch ended correctly.
					timeTouchPhaseEnded = Time.time;
					isScrolling = false;
					break;
			}
		}

		public bool ScrollController()
		{
			// Scrolling is frozen while any popup is open or lockScroll is set.
			if (mapScript.numOfPopupEnabled == 0 && mapScript.lockScroll == false)
			{

				setupBounds();
				// Re-read from the transform on every call, so moves made elsewhere are kept.
				scrollPosition = gameObject.transform.position;

				foreach (Touch touch in Input.touches)
				{
					HandleTouch(touch.fingerId, Camera.main.ScreenToWorldPoint(touch.position), touch.phase);
				}

				if (Input.touchCount == 0)
				{
					if (Input.GetMouseButtonDown(0))
					{
						// Mouse input is used only when there are no touches; the finger id is
						// ignored by HandleTouch.
						HandleTouch(10, Camera.main.ScreenToWorldPoint(Input.mousePosition), TouchPhase.Began);
					}

					if (Input.GetMouseButton(0))
					{
						HandleTouch(10, Camera.main.ScreenToWorldPoint(Input.mousePosition), TouchPhase.Moved);
					}

					if (Input.GetMouseButtonUp(0))
					{
						HandleTouch(10, Camera.main.ScreenToWorldPoint(Input.mousePosition), TouchPhase.Ended);
					}
				}

				if (!isScrolling)
				{
					if (scrollVelocity != 0.0f)
					{
						// slow down over time
						float t = (Time.time - timeTouchPhaseEnded) / inertiaDuration;
						float frameVelocity = Mathf.Lerp(scrollVelocity, 0.0f, t);
						scrollPosition.y = scrollPosition.y + frameVelocity * Time.deltaTime;

						// after N seconds, we've stopped
						if (t >= 1.0f)
							scrollVelocity = 0f;

						ForceBoundary();
						gameObject.transform.position = scrollPosition;
					}
					// Returns false while coasting, so callers treat it as not dragging.
					return false;
				}
				ForceBoundary();
				gameObject.transform.position = scrollPosition;
			}

			return isScrolling;
		}

		private void ForceBoundary()
		{
			if (scrollPosition.y < contentOverflowTopY)
				scrollPosition.y = contentOverflowTopY;
			if (scrollPosition.y > contentOverflowBottomY)
				scrollPosition.y = contentOverflowBottomY;
		}

	}
}
