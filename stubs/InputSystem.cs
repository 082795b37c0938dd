// Stand-in for the Unity Input System, written from the calls of src/ and example/: actions bound to
// a key, and a keyboard whose press fires performed, and release canceled, on each enabled action.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        static List<InputAction> enabled = new();
        readonly string binding;

        public struct CallbackContext { }

        public event Action<CallbackContext> performed, canceled;

        public InputAction(string binding) => this.binding = binding;

        public void Enable() => enabled.Add(this);

        public void Disable() => enabled.Remove(this);

        internal static void Fire(string key, bool pressed)
        {
            foreach (var action in enabled.Where(a => a.binding == "<Keyboard>/" + key).ToList())
                (pressed ? action.performed : action.canceled)?.Invoke(new CallbackContext());
        }
    }

    // Stand-in only: the keys are pressed and released by name, such as "space".
    public static class Keyboard
    {
        public static void Press(string key) => InputAction.Fire(key, true);
        public static void Release(string key) => InputAction.Fire(key, false);
    }
}
