/*
 * Contract for platform alert adapters: show and dismiss an alert, register a dismiss callback,
 * and handle named events with string values.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


namespace PaperPlaneTools {
    public interface IAlertPlatformAdapter {
        void SetOnDismiss(Action action);
        void Show(Alert alert);
        void Dismiss(); 
        void HandleEvent(string name, string value);
    }
}
