using System.Collections.Generic;
using Belmera.Utils;
using Belmera.Utils.Singleton;
using UnityEngine;

/// <summary>
/// A window shown over the others. Showing one stacks the window it covers, so closing it returns
/// there; a window shown again over itself closes once per show.
/// </summary>
public class Window : MonoBehaviour
{
    protected static Stack<Window> _windowsStack;

    public static Window CurrentWindow { get; protected set; }

    public virtual void Show()
    {
        if (CurrentWindow != null)
        {
            if (_windowsStack == null) _windowsStack = new Stack<Window>();
            _windowsStack.Push(CurrentWindow);
        }
        FakeAnimatedShow();
        CurrentWindow = this;
    }

    /// <summary>
    /// The dim layer goes once no window is left open.
    /// </summary>
    public virtual void Close()
    {
        if (CurrentWindow == this)
        {
            CurrentWindow = _windowsStack?.Count > 0 ? _windowsStack.Pop() : null;
        }
        if (CurrentWindow != this)
        {
            gameObject.SetActive(false);
        }
        if (CurrentWindow == null)
        {
            SceneSingleton<BlackRect>.Instance?.Hide();
        }
    }

    /// <summary>
    /// Shows the window at once, with no opening animation.
    /// </summary>
    protected void FakeAnimatedShow()
    {
        gameObject.SetActive(true);
    }
}
