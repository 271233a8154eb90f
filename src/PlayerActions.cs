/*
 * Defines the InControl action set for the player. Four directional actions are combined into a
 * two-axis move action, alongside a pause action and, in debug builds only, two debug actions.
 * Default bindings cover the arrow keys, left stick and d-pad. Extra pause bindings are added only
 * when SKUHelper reports an OUYA or Fire TV build.
 */
using InControl;
using UnityEngine;

public class PlayerActions : PlayerActionSet
{
    public PlayerAction upAction;
    public PlayerAction downAction;
    public PlayerAction leftAction;
    public PlayerAction rightAction;
    public PlayerTwoAxisAction moveAction;
    public PlayerAction pauseAction;
    public PlayerAction debug1Action;
    public PlayerAction debug2Action;

    public PlayerActions()
    {
        pauseAction = CreatePlayerAction("pause");
        downAction = CreatePlayerAction("down");
        upAction = CreatePlayerAction("up");
        leftAction = CreatePlayerAction("left");
        rightAction = CreatePlayerAction("tight");
        // InControl takes the negative X, positive X, negative Y and positive Y actions in that
        // order, so this argument order sets which action drives each sign of the axes.
        moveAction = CreateTwoAxisPlayerAction(leftAction, rightAction, upAction, downAction);


        // default is arrows/dpad
        leftAction.AddDefaultBinding(Key.LeftArrow);
        leftAction.AddDefaultBinding(InputControlType.LeftStickLeft);
        leftAction.AddDefaultBinding(InputControlType.DPadLeft);

        rightAction.AddDefaultBinding(Key.RightArrow);
        rightAction.AddDefaultBinding(InputControlType.LeftStickRight);
        rightAction.AddDefaultBinding(InputControlType.DPadRight);

        downAction.AddDefaultBinding(Key.UpArrow);
        downAction.AddDefaultBinding(InputControlType.LeftStickUp);
        downAction.AddDefaultBinding(InputControlType.DPadUp);

        upAction.AddDefaultBinding(Key.DownArrow);
        upAction.AddDefaultBinding(InputControlType.LeftStickDown);
        upAction.AddDefaultBinding(InputControlType.DPadDown);

        // ---------
        pauseAction.AddDefaultBinding(Key.P);

        if (SKUHelper.IsOUYA()) {
            pauseAction.AddDefaultBinding(InputControlType.Action4);
        }

        if (SKUHelper.IsFireTV()) {
            pauseAction.AddDefaultBinding(InputControlType.Action1);
            pauseAction.AddDefaultBinding(Key.Space);
            pauseAction.AddDefaultBinding(Key.Return);
        }

        // Outside debug builds both debug actions stay null, so callers must check them before
        // reading.
        if (Debug.isDebugBuild) {
            debug1Action = CreatePlayerAction("debug1");
            debug2Action = CreatePlayerAction("debug2");
            debug1Action.AddDefaultBinding(InputControlType.Action1);
            debug2Action.AddDefaultBinding(InputControlType.Action2);
        }

    }
}
