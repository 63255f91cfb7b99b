using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Routes each new touch to the first control in sorted order whose rect contains it. Ended or
/// canceled touches are removed from every control.
/// </summary>
public class TouchController : MonoBehaviour 
{
	public static TouchController Instance;
	
	/// <summary>
	/// The array of controls.
	/// </summary>
	public Control[] Controls;

	/// <summary>
	/// The sorted list of controls. From higher to lower priority.
	/// </summary>
	private List<Control> controls;

	/// <summary>
	/// Value of screen height. No need calculate scree height every frame.
	/// </summary>
	private int screenHeight;
	
	void Awake()
	{
		// Set in Awake so Control.Start, which runs after all Awakes, can reach it. If several
		// instances exist, the last to wake wins.
		Instance = this;
	}

	/// <summary>
	/// Start this instance. Create list of sorted controls.
	/// </summary>
	void Start () 
	{
		screenHeight = Screen.height;
		controls = new List<Control>();
		
		// add control
		for (int i = 0; i < Controls.Length; i++) 
		{
			AddControl(Controls[i]);		
		}
		
		if (Application.isEditor)
		{
			// Debug sorted controls
			for (int i = 0; i < Controls.Length; i++) 
			{
				Debug.Log(i.ToString() + ": " + controls[i].state.ToString());
				Debug.Log(i.ToString() + ": " + controls[i].priority.ToString());
			}
		}
	}

	void Update () 
	{
		// look at touches
		for (int i = 0; i < Input.touchCount; i++) 
		{
			Touch t = Input.touches[i];
			
			// Moved and Stationary need no routing; owning controls read those phases in
			// Control.Update.
			switch (t.phase) 
			{
				case TouchPhase.Began:
				{
					AddTouch(t);
					break;
				}
				
				case TouchPhase.Canceled:
				{
					RemoveTouch(t);
					break;
				}
				
				case TouchPhase.Ended:
				{
					RemoveTouch(t);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Adds the control.
	/// </summary>
	/// <param name='control'>
	/// Object of control that needs to add to touch manager.
	/// </param>
	public void AddControl(Control control)
	{
		controls.Add(control);
		// The list is sorted again on every add. List.Sort is unstable, so controls with equal
		// state and priority have no fixed order.
		controls.Sort(new Control.ControlComparer());
	}

	private void AddTouch(Touch touch)
	{	
		// Touch y counts from the bottom and is flipped to match ControlRect's GUI space.
		Vector2 p = new Vector2(touch.position.x, screenHeight - touch.position.y);
		
		// find control that contains this coords
		for(int j = 0; j < controls.Count; j++)
		{
			if (controls[j].ControlRect.Contains(p))
			{
				controls[j].AddFinger(touch.fingerId);
				// Only the first match, the highest in sort order, gets the finger, so overlapping
				// controls never share one.
				break;
			}
		}		
	}

	private void RemoveTouch(Touch touch)
	{
		// remove this finger from all controls
		for(int j = 0; j < controls.Count; j++)
		{
			// Sent to every control because ownership is not tracked. Controls without the id
			// ignore it.
			controls[j].RemoveFinger(touch.fingerId);
		}
	}
}
