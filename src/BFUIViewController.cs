using System;
using UnityEngine;
using BFObjectExtensions;

// Base of every screen. The opener sets the enter and close blocks before Start.
public class BFUIViewController : MonoBehaviour
{
	public Action OnCloseAction { get; set; }
	public Action OnEnterAction { get; set; }

	protected virtual void Start()
	{
		this.Execute(OnEnterAction);
	}

	// Removes this screen (not the top one: it may have opened another first), then runs the close block.
	public virtual void Close()
	{
		BFSingleton<BFViewManager>.Instance.RemoveViewController(gameObject);
		this.Execute(OnCloseAction);
	}
}
