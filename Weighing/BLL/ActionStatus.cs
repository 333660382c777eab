namespace Weighing.BLL
{
    /// <summary>The action status.</summary>
    public enum ActionStatus
    {
        /// <summary>The closed.</summary>
        Closed,

        /// <summary>The ready.</summary>
        Ready,

        /// <summary>The doing.</summary>
        Doing
    }
}
