namespace WeldaRel.Config
{
    partial class CodeEditorConfigScript
    {
        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CodeEditorConfigScript
            // 
            this.Name = "CodeEditorConfigScript";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
