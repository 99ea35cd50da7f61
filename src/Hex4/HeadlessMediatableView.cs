using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	/// <summary>
	/// A mediatable view with nothing to show, for the headless app. It may sit on a GameObject
	/// (the host adds HeadlessAppView and the engine runs its Awake) or be made with new (e.g.
	/// HeadlessAppView.backgroundView). Mediate passes sub views to the context that mediated this
	/// view; Remove only raises cleanUp, so its mediators are removed and nothing is destroyed.
	/// </summary>
	public class HeadlessMediatableView : MonoBehaviour, IMediatableView
	{
		private Action<IMediatableView> _mediate;
		private readonly List<IMediatableView> _waitingSubViews = new List<IMediatableView>();
		private bool _cleanedUp;

		public string viewId { get; set; }

		public event Action<IMediatableView> mediate
		{
			add
			{
				_mediate += value;
				if (value == null || _waitingSubViews.Count == 0)
				{
					return;
				}
				IMediatableView[] waiting = _waitingSubViews.ToArray();
				_waitingSubViews.Clear();
				foreach (IMediatableView subView in waiting)
				{
					_mediate(subView);
				}
			}
			remove
			{
				_mediate -= value;
			}
		}

		public event Action cleanUp;

		public virtual void Init()
		{
		}

		public void Mediate(IMediatableView view)
		{
			if (view == null)
			{
				return;
			}
			if (_mediate != null)
			{
				_mediate(view);
			}
			else if (!_waitingSubViews.Contains(view))
			{
				_waitingSubViews.Add(view);
			}
		}

		public virtual void Remove()
		{
			if (_cleanedUp)
			{
				return;
			}
			_cleanedUp = true;
			_waitingSubViews.Clear();
			Action handler = cleanUp;
			cleanUp = null;
			if (handler != null)
			{
				handler();
			}
		}

		public Type GetViewType()
		{
			return GetType();
		}
	}
}
