using UnityEngine.InputSystem;

// The game's input actions, as the engine generates them from the game's input asset: one map,
// PlayerMap, whose one button, OneBtn, is bound to the space key.
public class IA_Player
{
    public PlayerMapActions PlayerMap { get; } = new PlayerMapActions();

    public class PlayerMapActions
    {
        public InputAction OneBtn { get; } = new InputAction("<Keyboard>/space");

        public void Enable() => OneBtn.Enable();
        public void Disable() => OneBtn.Disable();
    }
}
