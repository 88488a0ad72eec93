/*
 * Opening pushes any current window onto the shared stack, which is created on first use. With no
 * window open, it hides the black backdrop instead. It then calls FakeAnimatedShow and becomes
 * CurrentWindow.
 */
using Belmera.Utils.Singleton;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Belmera.Utils;
using UnityEngine.UI;
using TMPro;

public class GuidesListWindow : Window
{
    public override void Show()
    {
        if (CurrentWindow != null)
        {
            if (_windowsStack == null) _windowsStack = new Stack<Window>();
            _windowsStack.Push(CurrentWindow);
        }
        else
        {
            SceneSingleton<BlackRect>.Instance.Hide();
        }

        FakeAnimatedShow();
        CurrentWindow = this;
    }
}
