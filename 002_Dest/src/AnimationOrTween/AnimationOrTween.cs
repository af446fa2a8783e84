namespace AnimationOrTween
{
    /// <summary>
    /// What to do with objects that have previously been disabled
    /// </summary>

    public enum DisableCondition
    {
        /// <summary>
        /// Values are signed so they line up with Direction: -1 is reverse and 1 is forward.
        /// </summary>
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }

    /// <summary>
    /// What to do if the tweened object was disabled, but now the tween should be played
    /// </summary>

    public enum EnableCondition
    {
        DoNothing,
        EnableThenPlay,
    }

    /// <summary>
    /// Play direction enum
    /// </summary>

    public enum Direction
    {
        /// <summary>
        /// Toggle is 0 and reverses the current direction.
        /// </summary>
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    /// <summary>
    /// Event notification trigger type.
    /// </summary>

    public enum Trigger
    {
        OnClick,
        OnHover,
        OnPress,

        /// <summary>
        /// The True and False variants fire only on that state of the event, and the base member
        /// fires on both.
        /// </summary>
        OnHoverTrue,
        OnHoverFalse,

        OnPressTrue,
        OnPressFalse,

        OnActivate,
        OnActivateTrue,
        OnActivateFalse,
        OnDoubleClick,
        OnSelect,
        OnSelectTrue,
        OnSelectFalse,
    }
}
