using UnityEngine;

/// <summary>
/// The table's countdown clock: shows the seconds left, warns with a sound and calls back at 0.
/// </summary>
public class Timer : MonoBehaviour {
	public delegate void TimerEndEventHandler();

	public UILabel label;

	private int remaining;
	private int warnAt;
	private string warnSound;
	private TimerEndEventHandler onEnd;

	/// <summary>
	/// Counts down once a second from time; CancelInvoke() stops it.
	/// </summary>
	public void TimerRun(int time, TimerEndEventHandler func, int warnAt, string sound, bool show) {
		CancelInvoke();
		gameObject.SetActive(show);
		remaining = time;
		this.warnAt = warnAt;
		warnSound = sound;
		onEnd = func;
		label.text = remaining.ToString();
		InvokeRepeating("Tick", 1f, 1f);
	}

	private void Tick() {
		remaining = remaining > 0 ? remaining - 1 : 0;
		label.text = remaining.ToString();
		if (remaining == warnAt) {
			SoundManager.Instance.PlayEfSound(warnSound);
		}
		if (remaining == 0) {
			// Cancelled before the callback, which may start the clock again.
			CancelInvoke();
			if (onEnd != null) {
				onEnd();
			}
		}
	}
}
