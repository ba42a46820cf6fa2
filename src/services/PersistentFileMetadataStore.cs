namespace ralrofen.services
{
  public static class PersistentFileMetadataStore
  {
    /// <summary>
    /// The extension of a stored part's parameter file.
    /// </summary>
    public const string Extension = ".par";
  }
}
