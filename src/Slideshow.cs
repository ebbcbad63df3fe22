/*
 * Steps through a fixed array of SlideshowItems, showing one at a time. Stepping past either end
 * keeps the current slide shown and raises OnSlideshowFinished.
 */
using UnityEngine;

public class Slideshow : MonoBehaviour {
	public event System.Action OnSlideshowFinished;

	[SerializeField] private SlideshowItem[] _items;

	public int Current {
		get;
		private set;
	}
	public bool IsAtStart {
		get { return Current == 0;	}
	}
	public bool IsAtEnd {
		// With an empty array, this compares Current with -1 and is false.
		get { return Current == _items.Length - 1;	}
	}

	public void HideAllSlides() {
		foreach (SlideshowItem item in _items) {
			item.Hide();
		}
	}

	public void ResetSlides() {
		Current = 0;
		if (_items.Length < 1) { return; }

		_items[0].Show();
		for (int i = 1; i < _items.Length; i++) {
			_items[i].Hide();
		}
	}

	public void NextSlide() {
		if (_items.Length < 1) { return; }

		// On the last slide, nothing is hidden, so it stays visible after the clamp below.
		if (Current < _items.Length - 1) {
			_items[Current].Hide();
		}

		// For example, with 3 items and Current 2, Current becomes 3, is clamped back to 2, and
		// the event fires.
		Current++;
		if (Current >= _items.Length) {
			Current = _items.Length - 1;
			if (OnSlideshowFinished != null) {
				OnSlideshowFinished();
			}
		} else {
			_items[Current].Show();
		}
	}

	public void PreviousSlide() {
		if (_items.Length < 1) { return; }
		if (Current > 0) {
			_items[Current].Hide();
		}

		// Stepping back from slide 0 also raises OnSlideshowFinished, not only stepping past the
		// end.
		Current--;
		if (Current < 0) {
			Current = 0;
			if (OnSlideshowFinished != null) {
				OnSlideshowFinished();
			}
		} else {
			_items[Current].Show();
		}
	}
}
