using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Runs each action once after its delay in scaled game time.
/// </summary>
public class TimerManager : Singleton<TimerManager> {
	class TimerEvent {
		public float time;
		public System.Action action;
	}

	List<TimerEvent> events = new List<TimerEvent>();

	public void AddEvent(float seconds, System.Action action) {
		events.Add(new TimerEvent { time = Time.time + seconds, action = action });
	}

	void Update() {
		// Events added by an event wait at least until the next frame.
		foreach (TimerEvent timerEvent in events.Where(e => Time.time >= e.time).OrderBy(e => e.time).ToList()) {
			events.Remove(timerEvent);
			timerEvent.action();
		}
	}
}
