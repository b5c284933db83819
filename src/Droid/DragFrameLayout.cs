/*
 * A FrameLayout that watches the touches passing to its children and, each time a finger lifts or
 * the gesture is cancelled, raises MapDragged saying whether the gesture was a long drag. It
 * counts the Move events it sees in OnInterceptTouchEvent, and more than seven counts as long. A
 * ViewDragHelper with the permissive Callbacks below lets any child be captured and moved without
 * clamping. DragFrameLayoutController only wraps an Action<bool> that OnDragDrop invokes.
 */
using Android.Content;
using Android.Support.V4.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;

using System;

namespace FleetView.Droid
{
  public class DragFrameLayout : FrameLayout
  {
    /// <summary>
    /// Move events seen since the last Up or Cancel; reset to zero when the gesture ends.
    /// </summary>
    private int _dragTicks;

    private ViewDragHelper dragHelper;

    public DragFrameLayoutController DragFrameLayoutController { get; set; }

    public event EventHandler<DragStatusEventArgs> MapDragged;

    public DragFrameLayout(Context context) : base(context)
    {
      Initialize();      
    }

    public DragFrameLayout (Context context, IAttributeSet attrs) : base(context, attrs)
    {
      Initialize();
    }

    public DragFrameLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
    {
      Initialize();
    }

    private void Initialize()
    {
      dragHelper = ViewDragHelper.Create(this, 1f, new Callbacks());
    }

    public override bool OnInterceptTouchEvent(MotionEvent ev)
    {
      switch (ev.Action)
      {
        case MotionEventActions.Cancel:
        case MotionEventActions.Up:
          // Example: eight Move events report true, seven report false. Returning false does not
          // intercept, so children still get the event.
          OnMapDragged(_dragTicks > 7);
          _dragTicks = 0;
          dragHelper.Cancel();
          return false;
        case MotionEventActions.Move:
          _dragTicks++;
          break;
      }
      // For Down and Move, the helper decides whether to intercept.
      return dragHelper.ShouldInterceptTouchEvent(ev);
    }

    protected void OnMapDragged(bool longDrag)
    {
      // With no subscribers the event is skipped.
      if (MapDragged != null)
      {
        MapDragged(this, new DragStatusEventArgs(longDrag));
      }
    }
  }

  internal class Callbacks : ViewDragHelper.Callback
  {
    public override bool TryCaptureView(View child, int pointerId)
    {
      // Any child may be captured, whatever the pointer.
      return true;
    }

    public override void OnViewPositionChanged(View changedView, int left, int top, int dx, int dy)
    {
      base.OnViewPositionChanged(changedView, left, top, dx, dy);
    }

    public override int ClampViewPositionHorizontal(View child, int left, int dx)
    {
      // Returning the proposed position unchanged means no horizontal or vertical clamping.
      return left;
    }

    public override int ClampViewPositionVertical(View child, int top, int dy)
    {
      return top;
    }

    public override void OnViewCaptured(View capturedChild, int activePointerId)
    {
      base.OnViewCaptured(capturedChild, activePointerId);
    }
  }

  public class DragFrameLayoutController
  {
    private Action<bool> _action;

    public DragFrameLayoutController(Action<bool> action)
    {
      _action = action;
    }

    public virtual void OnDragDrop(bool captured)
    {
      _action(captured);
    }
  }

  public class DragStatusEventArgs : EventArgs
  {
    public bool LongDrag { get; private set; }

    public DragStatusEventArgs(bool longDrag)
    {
      LongDrag = longDrag;
    }
  }
}
