namespace GingerCore
{
    /// <summary>
    /// Unchanged since the value was loaded, changed, or edited in an editor but refused by
    /// validation (the controller still holds its previous value).
    /// </summary>
    public enum ValueControllerValueState
    {
        Unchanged,
        Changed,
        Err_EditValue_NotSubmitted
    }
}
