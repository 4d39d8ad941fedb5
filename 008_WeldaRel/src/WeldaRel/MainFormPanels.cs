namespace WeldaRel
{
    /// <summary>
    /// Screen areas of the main form; all stands for every area together, not one area.
    /// </summary>
    public enum MainFormPanels
    {
         /// <summary>
         /// Центральная часть экрана
         /// </summary>
        center = 0,
        main = center,
        
        /// <summary>
        /// Левая часть экрана
        /// </summary>
        left = 1,

        /// <summary>
        /// Правая часть экрана
        /// </summary>
        right = 2,
        
        /// <summary>
        /// Нижняя часть экрана
        /// </summary>
        bottom = 3,

        /// <summary>
        /// Все части экрана
        /// </summary>
       all = 4
    }
}
