/*
 * Runs one-shot delayed callbacks. While IsEnabled is on, OnUpdate advances each timer and then
 * the GameState timers, so turning it off freezes both.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimingManager
{
	public bool IsEnabled
	{
		get;
		set;
	}

	private List<TimerInfo> Timers = new List<TimerInfo>(4);

	public TimingManager()
	{
		IsEnabled = true;
	}

	public void OnUpdate()
	{
		if (IsEnabled == false)
		{
			return;
		}

		ProcessTimers();

		GameManager.Instance.GameState.ProcessTimers();
	}

	public void NewTimer(float Time, System.Action Callback)
	{
		TimerInfo t = new TimerInfo(Time, Callback);

		Timers.Add(t);
	}

	private void ProcessTimers()
	{
		// Count is read on every pass, so a timer added by a callback is processed in the same
		// frame.
		for (int i = 0; i < Timers.Count; i++)
		{
			if (Timers[i].IsActive)
			{
				Timers[i].Process();
				if (Timers[i].IsActive == false)
				{
					// Removing at i and stepping back keeps the next timer from being skipped.
					Timers.RemoveAt(i);
					i--;
				}
			}
		}
	}

	private class TimerInfo
	{
		public bool _IsActive;

		private float Timer;
		private System.Action Callback;

		public TimerInfo(float Time, System.Action Callback)
		{
			Timer = Time;
			this.Callback = Callback;

			_IsActive = true;
		}

		public bool IsActive
		{
			get { return _IsActive; }
		}

		public void Process()
		{
			if (_IsActive == false)
			{
				return;
			}

			// The callback fires on the first Process after the time has run out, one frame after
			// it crosses zero; NewTimer(0, ...) fires on the next OnUpdate.
			if (Timer <= 0.0f)
			{
				if (Callback != null)
				{
					Callback();
				}

				_IsActive = false;
			}
			else
			{
				Timer -= Time.deltaTime;
			}
		}
	}
}
