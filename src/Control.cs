using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Control. all control must inherit this.
/// </summary>
public class Control : MonoBehaviour
{
	/// <summary>
	/// Control priority.
	/// </summary>
	public enum Priority
	{
		/// <summary>
		/// The low priority, control not are important in first check.
		/// </summary>
		Low = 0,
		
		/// <summary>
		/// The middle priority, control iportance is middle in first check.
		/// </summary>
		Middle = 1,
		
		/// <summary>
		/// The high priority, control iportance is high in first check.
		/// </summary>
		High = 2
	}

	/// <summary>
	/// State of control that can be important when checking control.
	/// </summary>
	public enum State
	{
		/// <summary>
		/// The type of control. Can be in first check.
		/// </summary>
		Control = 0,
		
		/// <summary>
		/// The type of world touch. Can be in second check.
		/// </summary>
		World = 1
	}

	/// <summary>
	/// The current control state.
	/// </summary>
	public State state;
	
	/// <summary>
	/// The current control priority.
	/// </summary>
	public Priority priority;
	
	/// <summary>
	/// Array of finger touches ID.
	/// </summary>
	List<int> fingers;
	
	/// <summary>
	/// The screen height.
	/// No need to calculate screen height every frame.
	/// </summary>
	int screenHeight = Screen.height;
	
	/// <summary>
	/// Gets or sets the rectangle of Control.
	/// </summary>
	/// <value>
	/// The Control rect.
	/// </value>
	public Rect ControlRect 
	{ 
		// In GUI space: origin top-left, y down. TouchController flips touch y before testing
		// Contains.
		get; 
		set; 
	}

	/// <summary>
	/// Gets or sets the touches. This are only touches that correspond to the Control.
	/// </summary>
	/// <value>
	/// The count.
	/// </value>
	protected List<Touch> touches 
	{ 
		get; 
		set; 
	}

	/// <summary>
	/// Awake this instance. Initialisation.
	/// </summary>
	protected virtual void Awake()
	{
		// Created in Awake, before any Start, so fingers can be added as soon as the control is
		// registered.
		fingers = new List<int>();
		touches = new List<Touch>();
	}

	/// <summary>
	/// Start this instance. Add Control to touch manager.
	/// </summary>
	protected virtual void Start()
	{
		// A subclass that overrides Start without calling base is not registered here. It only
		// gets touches if it is listed in TouchController.Controls.
		TouchController.Instance.AddControl(this);
	}
	
	/// <summary>
	/// Update this instance. Clear old touches, and updates actual information on Touch:, phase, orientation, time, etc.
	/// </summary>
	protected virtual void Update()
	{
		// Rebuilt every frame because Touch is a struct, and stored copies would not update.
		touches.Clear(); // clear old touches
		
		// calculate new actual touches for current control
		for (int i = 0; i < fingers.Count; i++)
		{
			Touch t;
			
			// An id that no longer appears in Input.touches is skipped this frame but stays in
			// fingers.
			if (FindTouch(fingers[i], out t))
			{
				touches.Add(t);
			}
		}
	}

	/// <summary>
	/// Finds the touch.
	/// </summary>
	/// <returns>
	/// true if touch is exist.
	/// </returns>
	/// <param name='fingerId'>
	/// Finger identifier.
	/// </param>
	/// <param name='touch'>
	/// Nullable touch reference.
	/// </param>
	private bool FindTouch(int fingerId, out Touch touch)
	{
		for (int i = 0; i < Input.touchCount; i++) 
		{
			if(Input.touches[i].fingerId == fingerId)
			{
				touch = Input.touches[i];
				return true;
			}
		}
		
		// A default Touch is returned when nothing matches, so callers must check the return
		// value.
		touch = new Touch();
		return false;
	}
	
	#region Get Touch and Touch.position functions
	
	/// <summary>
	/// Gets the touch count.
	/// </summary>
	/// <value>
	/// The touch count.
	/// </value>
	protected int touchCount
	{
		get
		{
			// Counts only the touches owned by this control, not Input.touchCount.
			return touches.Count;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this Control has touches.
	/// </summary>
	/// <value>
	/// <c>true</c> if Control has touches; otherwise, <c>false</c>.
	/// </value>
	public bool hasTouches
	{
		get
		{
			return touchCount>0 ? true : false;
		}
	}
	
	/// <summary>
	/// Gets the i-th touch.
	/// </summary>
	/// <returns>
	/// The touch.
	/// </returns>
	/// <param name='i'>
	/// The i-th touch.
	/// </param>
	protected Touch GetTouch(int i)
	{
		// Index 0 is the earliest finger still held. With no touches this throws
		// ArgumentOutOfRangeException, so check hasTouches first.
		return touches[i];
	}
	
	/// <summary>
	/// Gets the position of i-th touch.
	/// </summary>
	/// <returns>
	/// The touch position.
	/// </returns>
	/// <param name='i'>
	/// The i-th touch.
	/// </param>
	protected Vector2 GetTouchPosition(int i)
	{
		// Flips y into GUI space using the height cached when the object was created.
		return new Vector2(touches[i].position.x, screenHeight - touches[i].position.y);
	}
	
	/// <summary>
	/// Gets the position of i-th touch relative to Control Rect.
	/// </summary>
	/// <returns>
	/// The relative to control rect.
	/// </returns>
	/// <param name='i'>
	/// The i-th touch.
	/// </param>
	protected Vector2 GetRelativeTouchPosition(int i)
	{
		Vector2 touch_pos = GetTouchPosition(i);
		// center.x - width*0.5 is the rect's left edge, so x runs 0..1 across the rect and goes
		// outside that range once the finger leaves it. Example: rect x 100, width 200, touch x
		// 150 gives 0.25.
		float x = (touch_pos.x - (ControlRect.center.x - ControlRect.width*0.5f))/ControlRect.width;
		float y = (touch_pos.y - (ControlRect.center.y - ControlRect.height*0.5f))/ControlRect.height;
		
		return new Vector2(x, y);
	}
	
	#endregion
	
	#region Manage fingers
	
	/// <summary>
	/// Adds the finger of touch that is located in rect of current Control.
	/// </summary>
	/// <param name='fingerId'>
	/// Finger identifier.
	/// </param>
	public void AddFinger(int fingerId)
	{
		// Ids are not deduplicated. RemoveFinger removes one occurrence per call.
		fingers.Add(fingerId);
	}
	
	/// <summary>
	/// Removes the finger of touch when touch phase is ended or canceled.
	/// </summary>
	/// <param name='fingerId'>
	/// Finger identifier.
	/// </param>
	public void RemoveFinger(int fingerId)
	{
		// List.Remove ignores an id that is not present.
		fingers.Remove(fingerId);
	}
	
	#endregion
	
	/// <summary>
	/// Control comparer that sort controls in order: 
	/// control State.Control - priority High
	/// control State.Control - priority Middle
	/// collect State.Control - priority Low
	/// control State.World - priority High
	/// control State.World - priority Middle
	/// collect State.World - priority Low
	/// </summary>
	public class ControlComparer : IComparer<Control>
	{
		/// <summary>
		/// A negative result puts x first: State.Control comes before State.World, then higher
		/// priority comes first.
		/// </summary>
		public int Compare(Control x, Control y)
		{
			if (x.state == State.Control && y.state == State.Control)
			{
				return CheckPriority(x.priority, y.priority);		
			} 
			else if (x.state == State.Control && y.state == State.World)
			{
				return -1;	
			}
			else if (x.state == State.World && y.state == State.Control)
			{
				return 1;
			}
			else if (x.state == State.World && y.state == State.World)
			{
				return CheckPriority(x.priority, y.priority);			
			}
			
			return 1;
		}
		
		/// <summary>
		/// Checks the priority.
		/// Return 1 is pr1<pr2
		/// Return -1 is pr1>pr2
		/// Return 0 is pr1==pr2
		/// </summary>
		private int CheckPriority(Priority pr1, Priority pr2)
		{
			// Each side is mapped to its rank, and the result is reversed so higher priority sorts
			// first: High against Low gives -1.
			int p1;			
			if (pr1 == Priority.High)
			{
				p1 = 2;
			}
			else if (pr1 == Priority.Middle)
			{
				p1 = 1;
			}
			else
			{
				p1 = 0;
			}
			
			int p2;			
			if (pr2 == Priority.High)
			{
				p2 = 2;
			}
			else if (pr2 == Priority.Middle)
			{
				p2 = 1;
			}
			else
			{
				p2 = 0;
			}
			
			if (p1 < p2)
			{
				return 1;	
			}	
			else if (p1 == p2)
			{
				return 0;	
			}
			else
			{
				return -1;
			}
		}
	}
}
