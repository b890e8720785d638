namespace Oblazo
{
    /// <summary>
    /// This class is used to store fixed strings used to tie things together.
    /// </summary>
    public static class strings
    {

        #region TabNames..

        /// <summary>
        /// Fixed text that other parts match on; editing it changes what they look for.
        /// </summary>
        public static string tab_NotebookName = "Notebook Layout";
        
        #endregion

    }//end of class
}//end of namespace
