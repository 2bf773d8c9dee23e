/*
 * Operations for showing and dismissing an alert, registering a dismissal callback and passing
 * named string events.
 */
using System;
using UnityEngine;

namespace PaperPlaneTools {
    public interface IAlertPlatformAdapter {
        void SetOnDismiss(Action action);
        void Show(Alert alert);
        void Dismiss();
        void HandleEvent(string name, string value);
    }
}
