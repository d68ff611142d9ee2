/*
 * Keeps a stack of displayed UI view-controller GameObjects in a list whose last entry is the top.
 * Pushing a controller first makes the current top non-interactable through its CanvasGroup.
 * Removing one destroys it and makes whatever is then on top interactable again. Type lookups scan
 * from the bottom of the stack and return the first controller carrying the requested component.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class BFViewManager : BFSingleton<BFViewManager>
{
	private List<GameObject> UIViewControllers { get; set; }	

	public BFViewManager ()
	{
		UIViewControllers = new List<GameObject> ();
	}
	
	/// <summary>
	/// Every controller on the stack needs a CanvasGroup, because the next push or removal reads it
	/// from the top entry. Pushing the same GameObject twice stores two entries.
	/// </summary>
	public void DisplayViewController(GameObject viewController)
	{
		// Deactivate owner thru canvas group interactable flag
		DisableTopViewController();
			
		// Register UIViewController to the stack
		UIViewControllers.Add(viewController);
	}
	
	/// <summary>
	/// Only the first matching entry is unregistered. The object is destroyed even if it was never
	/// registered. The new top is re-enabled even when the removed controller was not the top.
	/// </summary>
	public void RemoveViewController(GameObject viewController)
	{		
		//	1. UnRegister UIViewController to the stack
		if (UIViewControllers.Contains(viewController))
		{
			UIViewControllers.Remove (viewController);
		}
		
		//	2. Delete the current viewController
 		GameObject.Destroy (viewController);
		
		//	3. Enable previous view controller
		EnableTopViewController();


	}
	
	public void RemoveTopViewController()
	{
		if (UIViewControllers.Count > 0)
		{
			GameObject theTopViewController = UIViewControllers[UIViewControllers.Count -1];
			this.RemoveViewController( theTopViewController );
		}
	}

	public bool IsDisplayingViewController(GameObject viewController)
	{
	  return UIViewControllers.Contains (viewController);
	}
	
	public bool IsDisplayingViewControllerType(Type vcClass)
	{
		return UIViewControllers.Find (vc => vc.GetComponent(vcClass)!=null) != null;
	}
	
	public GameObject GetViewController(Type vcClass)
	{
		return UIViewControllers.Find (vc => vc.GetComponent(vcClass)!=null);
	}
	
	public bool IsTopViewControllerOfType( Type vcClass )
	{
		return UIViewControllers.Count > 0 && UIViewControllers[UIViewControllers.Count -1].GetComponent( vcClass ) != null;
	}	

	/// <summary>
	/// Each pass removes exactly one entry, so the loop ends once the stack is empty.
	/// </summary>
	public void CloseAll()
	{
		while(UIViewControllers.Count > 0)
		{
			this.RemoveTopViewController();
		}
	}
	
	private void DisableTopViewController()
	{		
		GameObject topViewController = this.TopViewController;
		if (topViewController != null)
		{
			topViewController.GetComponent<CanvasGroup>().interactable = false;
		}
	}
	
	private void EnableTopViewController()
	{
		GameObject topViewController = this.TopViewController;
		if (topViewController != null)
		{
			topViewController.GetComponent<CanvasGroup>().interactable = true;
		}
	}
	
	public GameObject TopViewController {
		get 
		{
			if (UIViewControllers.Count > 0) {
				return UIViewControllers [UIViewControllers.Count - 1];
			} else {
				return null;
			}
		}
	}
}
