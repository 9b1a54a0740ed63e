namespace TikiTerror.UI
{
    /// <summary>
    /// Identifiers for UI strings, each prefixed with its scene or dialog.
    /// </summary>
    public enum UIStringID
    {
        gamescene_distanceTxt,
		gamescene_scoreTxt,
        extralivesdialog_body
    }
}
