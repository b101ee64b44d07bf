namespace Renrotec.KitchenEngine.Interfaces
{
    /// <summary>
    /// The numeric values are fixed by order, starting at zero. Add new members at the end so
    /// stored values keep their meaning.
    /// </summary>
    public enum KitchenSystemTypeEnum
    {
        /// <summary>
        /// Simulator
        /// </summary>
        Simulator = 0,

        /// <summary>
        /// Internal kitchen display.
        /// </summary>
        Internal,

        /// <summary>
        /// QSR Adapter
        /// </summary>
        QSR,

        /// <summary>
        /// Logic Control Partner System
        /// </summary>
        LogicControls,

        /// <summary>
        /// Fresh KDS Partner system
        /// </summary>
        FreshKDS,

        CourseControl
    }
}
