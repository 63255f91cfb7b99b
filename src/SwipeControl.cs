using UnityEngine;

/// <summary>
/// A touch that ends at least minSwipeDistance pixels from where it began is a swipe. The larger
/// axis of the move gives its direction. The reader clears wasASwipe.
/// </summary>
public class SwipeControl : MonoBehaviour {
	public bool wasASwipe;
	public SwipeDirection swipeDirection;
	public float minSwipeDistance = 50;
	
	Vector2 startPosition;
	
	void Update () {
		foreach (Touch t in Input.touches) {
			if (t.phase == TouchPhase.Began) {
				startPosition = t.position;
			}
			else if (t.phase == TouchPhase.Ended) {
				Vector2 move = t.position - startPosition;
				if (move.magnitude >= minSwipeDistance) {
					wasASwipe = true;
					if (Mathf.Abs(move.x) > Mathf.Abs(move.y))
						swipeDirection = move.x > 0 ? SwipeDirection.Right : SwipeDirection.Left;
					else
						swipeDirection = move.y > 0 ? SwipeDirection.Up : SwipeDirection.Down;
				}
			}
		}
	}
}
