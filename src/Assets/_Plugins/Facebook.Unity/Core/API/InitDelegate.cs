namespace Facebook.Unity
{
    /// <summary>
    /// Init delegate.
    /// </summary>
    public delegate void InitDelegate();
}
