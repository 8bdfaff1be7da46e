/*
 * Turns pages by sliding a page camera sideways by cameraPageDistance per page while a flip
 * animator plays, with an overlay camera enabled during the flip. Flips arrive as BBFlipForward
 * and BBFlipBackward notifications. They are ignored when they come within pageFlipRepeatDelay of
 * the previous one, and they stay inside the master layout's page count. pageIndex drives both the
 * camera position and a one-based page marker. Half a second after each animation, the layout's
 * links are notified, and the last-page notification is posted when the marker shows the final
 * page.
 */
using UnityEngine;

public class BBPageFlipper : MonoBehaviour
{
		public float cameraPageDistance = 0.0f;
		public float pageFlipRepeatDelay = 0.35f;
		
		public Camera overlayCamera = null;
		public Camera pageCamera = null;
		public Camera renderCamera = null;
		public BBCameraPageFlipper flipAnimator = null;
		public BBMasterLayout masterLayout = null;
		
		public BBPageMarkerController markerController = null;
		
		public bool portraitMode = false;
		
		/// <summary>
		/// Zero-based page currently shown; the marker displays this value plus one.
		/// </summary>
		public int pageIndex = 0;
		private Vector3 pageZeroPosition;
		private float flipTime = 0.0f;
		private float fullPageWidth = 0.0f;
		
		public GameObject[] pageBackgrounds;

	
		// Use this for initialization
		void Start ()
		{
			setupPageFlip();
			
			BBNotificationServer.instance.addObserver( gameObject, "BBFlipForward" );
			BBNotificationServer.instance.addObserver( gameObject, "BBFlipBackward" );
			
			// The camera's starting position is page zero, and every index-based position is
			// measured from it.
			pageZeroPosition = pageCamera.transform.position;
			overlayCamera.enabled = false;
			
			flipAnimator.setup();
			
			updatePageMarker();
	
		}
		
		public void setupPageFlip()
		{
			// Converts screen pixels to world units: with orthographic size 384 and a 768-pixel
			// screen height the ratio is 1, so a 1024-pixel width gives a page width of 1024.
			float orthoSize = Camera.mainCamera.orthographicSize;
			float height = BBOrientationController.screenHeight;
			height = height/2;
			float barToPointsRatio = orthoSize/height;
			
			float barWidth = BBOrientationController.screenWidth;
			barWidth = barWidth*barToPointsRatio;
			fullPageWidth = barWidth;
			flipAnimator.pageWidth = fullPageWidth;
			
			// At that width skewFactor is 1, giving the overlay camera size 384 and the render
			// camera size 512 in landscape. A narrower page raises the overlay size and lowers the
			// render size.
			float skewFactor = 1024.0f/fullPageWidth;
			if (BBOrientationController.instance.isLandscape)
			{
				overlayCamera.orthographicSize = 384.0f*skewFactor;
				renderCamera.orthographicSize = 512.0f/skewFactor;
			}	
		
		}
		
		public void BBFlipForward()
		{
			// Sizes are recomputed on every flip, so a changed screen size or orientation is
			// picked up.
			setupPageFlip();
			
			// Bouble Click Override		
			if (Time.timeSinceLevelLoad - flipTime < pageFlipRepeatDelay)
				return;
			
			// The timestamp is taken even on the last page, so a tap there still blocks the next
			// flip for the delay.
			flipTime = Time.timeSinceLevelLoad;
			
			if (pageIndex < (masterLayout.pageCount - 1))
			{	
				doPageFlip(true);
				// The index advances after doPageFlip, whose marker update still sees the old
				// page; the updatePageMarker call below shows the new one.
				++pageIndex;
				
				BBNotificationServer.instance.postNotification("BBToggleHeader");
			}
			
			updatePageMarker();
		}
		
		public void BBFlipBackward()
		{
			setupPageFlip();
			
			// Bouble Click Override		
			if (Time.timeSinceLevelLoad - flipTime < pageFlipRepeatDelay)
				return;
			flipTime = Time.timeSinceLevelLoad;
			
			if (pageIndex > 0)
			{
				doPageFlip(false);
				--pageIndex;
				
				BBNotificationServer.instance.postNotification("BBToggleHeader");
			}
			
			updatePageMarker();
		}
		
		public void updatePageMarker()
		{
			if (markerController == null)
				return;
						
			// Clamps an index left past the end: index 5 with 3 pages becomes 2, and the camera
			// moves there. A page count of 0 is left alone, and this runs only when a marker
			// controller exists.
			if (pageIndex >= masterLayout.pageCount && masterLayout.pageCount > 0)
			{
				pageIndex = masterLayout.pageCount - 1;
				resetCameraToIndex();
			}
						
			markerController.markerIndex = pageIndex + 1;
			markerController.pageCount = masterLayout.pageCount;
			
			markerController.updateMarker();
		}
		
		public void prepareFlip()
		{
			BBNotificationServer.instance.postNotification("BBHidePageButtons");
			reset();
			
			activateOverlay();
		}
		
		public void parkCamera()
		{
			Vector3 desiredPosition = Vector3.zero;
			// Moves the page camera 5000 units up, away from the row of pages.
			desiredPosition.y += 5000;

			pageCamera.transform.position = desiredPosition;

		}
		
		public void resetCameraToIndex()
		{
			// Clamps the index into 0..pageCount-1; with no pages the index first drops to -1 and
			// is then raised to 0.
			if (pageIndex >= masterLayout.pageCount)
				pageIndex = masterLayout.pageCount - 1;
			if (pageIndex < 0)
				pageIndex = 0;
			
			Vector3 desiredPosition = pageZeroPosition;
			// Page n sits n times cameraPageDistance to the right of page zero.
			desiredPosition.x += cameraPageDistance*pageIndex;

			pageCamera.transform.position = desiredPosition;
			
			if (markerController == null)
				return;
			markerController.markerIndex = pageIndex + 1;
			markerController.pageCount = masterLayout.pageCount;
			
			markerController.updateMarker();
		}
		
		
		public void doSectionChangeFlip(bool flipForward)
		{
			// A new section starts at page zero, with the camera placed there before the animation
			// runs.
			pageCamera.transform.position = pageZeroPosition;
			doAnimation(flipForward);
			pageIndex = 0;
			
			updatePageMarker();
			
			// A one-page section reaches its last page immediately.
			if (markerController != null && markerController.markerIndex == markerController.pageCount)
				BBNotificationServer.instance.postNotification("BBLastPageInSectionReached");
		}
		
		private void doPageFlip(bool flipForward)
		{
			// Order matters: prepareFlip calls Render on the render camera while the page camera
			// is still on the old page, then the camera moves, then the animation starts.
			prepareFlip();
			updatePage(flipForward);
			doAnimation(flipForward);

		}
		
		private void activateOverlay()
		{
			overlayCamera.enabled = true;
		}
		
		private void updatePage(bool flipForward)
		{
			Vector3 desiredPosition = pageCamera.transform.position;
			
			if (flipForward)
				desiredPosition.x += cameraPageDistance;
			else
				desiredPosition.x -= cameraPageDistance;
				
			pageCamera.transform.position = desiredPosition;	
		}				
		
		private void doAnimation(bool forward)
		{
			if (forward)
				flipAnimator.doFlipForward();
			else
				flipAnimator.doFlipBackward();

			BBNotificationServer.instance.postNotification("BBPlayPageFlip");
			
			// The end callback runs 0.5 seconds later, independently of the animator.
			Invoke("notifyAnimationDidEnd", 0.5f);
		}
		
		private void notifyAnimationDidEnd()
		{
			masterLayout.linkManager.notifyLinks();
			
			if (markerController != null && markerController.markerIndex == markerController.pageCount)
				BBNotificationServer.instance.postNotification("BBLastPageInSectionReached");
			
		}
		
		private void reset()
		{
			renderCamera.Render();

			overlayCamera.enabled = false;

			
			flipAnimator.reset();
			
			updatePageMarker();
		}
}
